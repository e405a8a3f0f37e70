using System.Reflection;
using System.Runtime.CompilerServices;
[assembly:AssemblyTitle("Aspose.PSD")]
[assembly:AssemblyVersion("26.9.0.0")]
