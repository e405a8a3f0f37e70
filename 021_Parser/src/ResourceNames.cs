/*
 * Lists an assembly's manifest resource names and, for this assembly only, appends extra names
 * taken from a pipe-separated resource string.
 */
using System;
using System.Reflection;

internal static class ResourceNames
{
    static readonly Assembly _assembly;
    static ResourceNames()
    {
        _assembly = typeof(ResourceNames).Assembly;
    }
    private static string[] GetResorucesFiles(System.Reflection.Assembly assembly)
    {
        var resourceFiles = assembly.GetManifestResourceNames();

        // Other assemblies get only their manifest names.
        if (assembly == _assembly)
        {
            var myResFiles = ResourceStrings.azv(844080635).Split('|');
            var resSize = resourceFiles.Length;
            var myResSize = myResFiles.Length;

            // With 3 manifest names and "x|y", the array grows to 5 and the extra names land at
            // indices 3 and 4.
            Array.Resize(ref resourceFiles, resSize + myResSize);
            for (int i = 0; i != myResSize; ++i)
            {
                resourceFiles[resSize + i] = myResFiles[i];
            }
        }

        return resourceFiles;
    }
    /// <summary>
    /// Forwards to GetResorucesFiles and returns its array as is.
    /// </summary>
    internal static string[] GetResourceNames(System.Reflection.Assembly assembly)
    {
        var exampleFiles = GetResorucesFiles(assembly);

        return exampleFiles;
    }
}
