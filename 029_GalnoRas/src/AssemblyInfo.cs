using System.Reflection;
[assembly: AssemblyVersion("26.4.0.0")]
