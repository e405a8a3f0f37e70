/*
 * Opens manifest resource streams from an assembly by exact name, by name plus a suffix, or by the
 * first name that contains a given fragment.
 */
using System;
using System.IO;
using System.Reflection;
internal sealed class EmbeddedResourceLoader
{
    public static Stream OpenResource(Assembly assembly, string name)
    {
        return assembly.GetManifestResourceStream(name);
    }

    public static Stream OpenResourceWithSuffix(Assembly assembly, string name, string suffix)
    {
        // Example: name "logo" with suffix "png" opens "logo.img.png".
        return EmbeddedResourceLoader.OpenResource(assembly, name + ".img." + suffix);
    }

    public static Stream FindResource(Assembly assembly, string part)
    {
        string[] manifestResourceNames = assembly.GetManifestResourceNames();
        foreach (string name in manifestResourceNames)
        {
            // Returns the first match in manifest order, or null when no name contains the
            // fragment.
            if (name.IndexOf(part) != -1)
            {
                return assembly.GetManifestResourceStream(name);
            }
        }
        return null;
    }
}
