/*
 * Describes the merger product as a singleton. InstanceHolder's static constructor builds the
 * single instance on first access through GetInstance6, and that constructor records the executing
 * assembly's directory. The name getters and folder names return fixed strings.
 */
using System;

internal sealed class MergerEnvironment : ProductDescriptor
{
    private readonly string baseDirectory;

    private MergerEnvironment()
    {
        baseDirectory = MergerEnvironment.GetAssemblyDirectory();
    }

    /// <summary>
    /// CodeBase is a URI, so it goes through Uri.LocalPath to get a file-system path before the
    /// directory is taken; for example, the URI of C:\app\x.dll gives C:\app.
    /// </summary>
    private static string GetAssemblyDirectory()
    {
        Uri uri = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
        return System.IO.Path.GetDirectoryName(uri.LocalPath);
    }

    public static MergerEnvironment GetInstance6()
    {
        return InstanceHolder.instance;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetShortName()
    {
        return "24.10";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDisplayName()
    {
        return "2024.10.16";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetPlatformName()
    {
        return ".NET";
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetProductName()
    {
        return "GalnoRas.Merger";
    }

    public string GetBaseDirectory()
    {
        return baseDirectory;
    }

    public string GetTempFolderName()
    {
        return "Temp";
    }

    public string GetOutputFolderName()
    {
        return "Output";
    }

    private static class InstanceHolder
    {
        internal static readonly MergerEnvironment instance;

        static InstanceHolder()
        {
            instance = new MergerEnvironment();
        }
    }
}
