/*
 * Maps a file extension to a composite format pattern and fills it with String.Format, either for
 * a whole output or for one numbered page. Both methods reject null or empty extensions and
 * extensions without the required leading prefix. When the extension has no entry, they fall back
 * to a default pattern. The two tables hold the same thirteen keys in the same order, grouped the
 * same way: one key with its own pattern, three sharing one, another with its own, and eight
 * sharing one.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Resolves output file name patterns by file extension.
/// </summary>
internal static class FormatNameResolver
{
    #region Fields

    /// <summary>
    /// Patterns here receive the extension as argument {0}. Keys use the default ordinal comparer,
    /// so lookups are case-sensitive.
    /// </summary>
    private static readonly Dictionary<String, String> FileNameFormats = new Dictionary<String, String>
    {
        { StringTable.Lookup(678503570), StringTable.Lookup(678684479) },
        { StringTable.Lookup(678684427), StringTable.Lookup(678671058) },
        { StringTable.Lookup(678684423), StringTable.Lookup(678671058) },
        { StringTable.Lookup(678684444), StringTable.Lookup(678671058) },
        { StringTable.Lookup(678664008), StringTable.Lookup(678684521) },
        { StringTable.Lookup(678684517), StringTable.Lookup(678684530) },
        { StringTable.Lookup(678684495), StringTable.Lookup(678684530) },
        { StringTable.Lookup(678682704), StringTable.Lookup(678684530) },
        { StringTable.Lookup(678684507), StringTable.Lookup(678684530) },
        { StringTable.Lookup(678684496), StringTable.Lookup(678684530) },
        { StringTable.Lookup(678684333), StringTable.Lookup(678684530) },
        { StringTable.Lookup(678684346), StringTable.Lookup(678684530) },
        { StringTable.Lookup(678684343), StringTable.Lookup(678684530) }
    };

    /// <summary>
    /// Patterns here receive the page number as {0} and the extension as {1}. An extension added to
    /// FileNameFormats also needs an entry here, or page names fall back to the default.
    /// </summary>
    private static readonly Dictionary<String, String> PageFileNameFormats = new Dictionary<String, String>
    {
        { StringTable.Lookup(678503570), StringTable.Lookup(678684300) },
        { StringTable.Lookup(678684427), StringTable.Lookup(678684317) },
        { StringTable.Lookup(678684423), StringTable.Lookup(678684317) },
        { StringTable.Lookup(678684444), StringTable.Lookup(678684317) },
        { StringTable.Lookup(678664008), StringTable.Lookup(678684399) },
        { StringTable.Lookup(678684517), StringTable.Lookup(678684408) },
        { StringTable.Lookup(678684495), StringTable.Lookup(678684408) },
        { StringTable.Lookup(678682704), StringTable.Lookup(678684408) },
        { StringTable.Lookup(678684507), StringTable.Lookup(678684408) },
        { StringTable.Lookup(678684496), StringTable.Lookup(678684408) },
        { StringTable.Lookup(678684333), StringTable.Lookup(678684408) },
        { StringTable.Lookup(678684346), StringTable.Lookup(678684408) },
        { StringTable.Lookup(678684343), StringTable.Lookup(678684408) }
    };

    #endregion

    #region Public Methods

    public static String ResolveFormat(String extension)
    {
        if (String.IsNullOrEmpty(extension))
        {
            throw new ArgumentException(StringTable.Lookup(678684362));
        }

        if (!extension.StartsWith(StringTable.Lookup(678439653)))
        {
            throw new ArgumentException(StringTable.Lookup(678684197));
        }

        return String.Format(FileNameFormats.ContainsKey(extension) ? FileNameFormats[extension] : StringTable.Lookup(678684190), extension);
    }

    public static String ResolveFormatForPage(String extension, Int32 pageNumber)
    {
        if (String.IsNullOrEmpty(extension))
        {
            throw new ArgumentException(StringTable.Lookup(678684362));
        }

        if (!extension.StartsWith(StringTable.Lookup(678439653)))
        {
            throw new ArgumentException(StringTable.Lookup(678684197));
        }

        // Page zero yields the whole-output name, the same result ResolveFormat(extension) gives.
        // Negative page numbers are not rejected and are formatted as given.
        if (pageNumber == 0)
        {
            return ResolveFormat(extension);
        }

        // For example, ResolveFormatForPage(extension, 3) passes 3 and then the extension to the
        // chosen pattern.
        return String.Format(PageFileNameFormats.ContainsKey(extension) ? PageFileNameFormats[extension] : StringTable.Lookup(678684267), pageNumber, extension);
    }

    #endregion
}
