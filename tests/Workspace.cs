using System.IO;
using System.Reflection;
using MobileWallet.Properties;

namespace MobileWallet.Tests
{
    /// <summary>
    /// The database file the program keeps in its installed folder, and a way into the forms'
    /// private steps that run behind their dialogs.
    /// </summary>
    static class Workspace
    {
        public static readonly string DatabaseFile = Resources.InstalledPath + "Beldatra's Mobile Wallet.sdf";

        /// <summary>
        /// Starts from a copy of the shipped empty database, as the first start does.
        /// </summary>
        public static void NewDatabase()
        {
            File.Copy(Resources.InstalledPath + "Empty.gmw", DatabaseFile, true);
        }

        public static object Call(object target, string method, params object[] arguments)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(target, arguments);
        }
    }
}
