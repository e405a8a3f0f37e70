using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

[assembly: AssemblyTitle("GalnoRas.Total dll")]
[assembly: AssemblyDescription("Assembly for accessing all type from GalnoRas.Total api.")]
[assembly: AssemblyTrademark("GalnoRas")]
[assembly: ComVisible(true)]
[assembly: TargetFramework(".NETFramework,Version=v4.6.2", FrameworkDisplayName = ".NET Framework 4.6.2")]
[assembly: AssemblyVersion("24.10.0.0")]
[assembly: AssemblyFileVersion("24.10.0.0")]
