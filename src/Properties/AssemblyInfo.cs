using System.Reflection;

[assembly: AssemblyTitle("Beldatra's Mobile Wallet")]
[assembly: AssemblyProduct("Beldatra's Mobile Wallet")]
// DbUpgrade compares the database's DbVersion with the Build part of this version (2).
[assembly: AssemblyVersion("0.3.2.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("MobileWallet.Tests")]
