/*
 * Holds platform flags and small image and file helpers. The DPI getters fall back to 96 for an
 * unset resolution. The path lookups try name variants on disk, or a case-insensitive match in the
 * file's directory, and otherwise return the given path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Drawing;

internal static class ImagingHelpers
{
    public static readonly bool IsFirstMode = DefaultValues2.Default() == PlatformKind.OsIndependent;

    public static readonly bool IsSecondMode = DefaultValues2.Default() == PlatformKind.OsDependent;

    public static readonly bool IsNotFirstMode = !IsFirstMode;

    public static readonly bool HasSystemType = Type.GetType(StringTable.d(2013325107)) != null;

    public static float GetHorizontalDpi(Image image)
    {
        var horizontalResolution = image.HorizontalResolution;
        // A resolution below 0.01, including zero or a negative value, counts as unset and becomes
        // 96.
        if (horizontalResolution < 0.01)
        {
            horizontalResolution = 96f;
        }

        return horizontalResolution;
    }

    public static float GetVerticalDpi(Image image)
    {
        var verticalResolution = image.VerticalResolution;
        if (verticalResolution < 0.01)
        {
            verticalResolution = 96f;
        }

        return verticalResolution;
    }

    private static string[] GetCandidatePaths(string path)
    {
        var text = string.Empty;
        if (IsSecondMode)
        {
            text += StringTable.d(2013322093);
        }

        var list = new List<string>();
        var extension = Path.GetExtension(path);
        // Each pass inserts text before the extension and then drops text's last dotted part; a
        // text of x.y would give name.x.y.ext, then name.x.ext, and finally the plain path.
        while (text.Length > 0)
        {
            list.Add(Path.ChangeExtension(path, text + extension));
            text = Path.GetFileNameWithoutExtension(text);
        }

        list.Add(path);
        return list.ToArray();
    }

    public static string FindExistingFile(string path)
    {
        if (IsSecondMode)
        {
            path = path.Replace('\\', '/');
        }

        var array = GetCandidatePaths(path);
        foreach (var text in array)
        {
            if (File.Exists(text))
            {
                return text;
            }
        }

        // If no candidate exists on disk, the input path is returned, after any slash conversion.
        return path;
    }

    public static string ResolvePath(string path)
    {
        if (!TryFindIgnoringCase(path, out var text))
        {
            return path;
        }

        return text;
    }

    private static bool TryFindIgnoringCase(string path, out string found)
    {
        // Only a non-empty path that does not exist is searched; otherwise found is the path
        // itself and ResolvePath returns it unchanged.
        if (!string.IsNullOrEmpty(path) && !File.Exists(path))
        {
            var directoryName = Path.GetDirectoryName(path);
            if (Directory.Exists(directoryName))
            {
                var files = Directory.GetFiles(directoryName);
                foreach (var text in files)
                {
                    // Compares whole listed file paths ignoring case and takes the first match.
                    if (string.Equals(text, path, StringComparison.OrdinalIgnoreCase))
                    {
                        found = text;
                        return true;
                    }
                }
            }
        }

        found = path;
        return false;
    }
}
