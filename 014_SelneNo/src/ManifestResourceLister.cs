/*
 * Lists the embedded resource names of an assembly. For this library's own assembly it also
 * appends extra names taken from a pipe-separated decoded string.
 */
using System;

internal static class ManifestResourceLister
{
    private static readonly System.Reflection.Assembly _ownAssembly;

    static ManifestResourceLister()
    {
        _ownAssembly = typeof(ManifestResourceLister).Assembly;
    }

    private static string[] CollectResourceNames(System.Reflection.Assembly asm)
    {
        string[] lrNames = asm.GetManifestResourceNames();
        if (asm != _ownAssembly)
            return lrNames; // For any other assembly, return its own names only.
        string lurhName = StringDecoder.DecodeString(313181947);
        string[] lurh = lurhName.Split(new char[] { '|',  });
        int liqvcph = lrNames.Length; int lrh = lurh.Length;
        // Resize keeps the existing names first, so the extra names come after them; for example,
        // 5 real names plus 2 extra ones give 7 names, with the extra ones at indices 5 and 6.
        Array.Resize(ref lrNames, liqvcph + lrh);

        for (int jy = 0; jy != lrh; jy++) // For combining streamnames with given stream names.
            lrNames[liqvcph + jy] = lurh[jy];
        return lrNames;
    }

    internal static string[] GetResourceNames(System.Reflection.Assembly asym)
    {
        string[] lvb = CollectResourceNames(asym);
        return lvb;
    }
}
