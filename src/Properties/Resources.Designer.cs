namespace MobileWallet.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the strings in Resources.resx.
    /// </summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("MobileWallet.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// The connection string of the program's database file.
        /// </summary>
        internal static string ConnectionString
        {
            get { return ResourceManager.GetString("ConnectionString", Culture); }
        }

        /// <summary>
        /// The folder the program is installed in, ending with a path separator.
        /// </summary>
        internal static string InstalledPath
        {
            get { return ResourceManager.GetString("InstalledPath", Culture); }
        }
    }
}
