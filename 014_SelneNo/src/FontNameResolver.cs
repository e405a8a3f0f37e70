/*
 * Chooses how an image is turned into list entries. Metafile and SVG modes scan the file names the
 * image references. On the first name that matches neither the raster list nor the unsupported
 * list, they return one entry describing it. Every other mode, and any scan that finds no such
 * name, falls back to the default data source for the same image. Both name lists are static and
 * filled once.
 */
using System;

internal sealed class FontNameResolver : IGeometryBuilder
{
    readonly FontFile5 loadingOpenDocImage;

    public FontNameResolver(FontFile5 image)
    {
        loadingOpenDocImage = image;
    }

    /// <summary>
    /// IsRasterImage matches these against whole trimmed names, ignoring case.
    /// </summary>
    private static readonly string[] rasterExtensions = new[] {
        StringDecoder.DecodeString(312653256), StringDecoder.DecodeString(312653279), StringDecoder.DecodeString(312653266),
        StringDecoder.DecodeString(312653289), StringDecoder.DecodeString(312653308), StringDecoder.DecodeString(312669523),
        StringDecoder.DecodeString(312653299), StringDecoder.DecodeString(312653190), StringDecoder.DecodeString(312477137),
        StringDecoder.DecodeString(312653200), StringDecoder.DecodeString(312653223), StringDecoder.DecodeString(312653242),
        StringDecoder.DecodeString(312653233), StringDecoder.DecodeString(312476784), StringDecoder.DecodeString(312653147),
        StringDecoder.DecodeString(312653166), StringDecoder.DecodeString(312653157), StringDecoder.DecodeString(312653176),
        StringDecoder.DecodeString(312653071), StringDecoder.DecodeString(312653058), StringDecoder.DecodeString(312653081),
        StringDecoder.DecodeString(312653100), StringDecoder.DecodeString(312653091), StringDecoder.DecodeString(312653110),
        StringDecoder.DecodeString(312653005), StringDecoder.DecodeString(312652992), StringDecoder.DecodeString(312653015),
        StringDecoder.DecodeString(312653034), StringDecoder.DecodeString(312653025), StringDecoder.DecodeString(312653044),
        StringDecoder.DecodeString(312652939), StringDecoder.DecodeString(312652958), StringDecoder.DecodeString(312476678),
        StringDecoder.DecodeString(312476701), StringDecoder.DecodeString(312476688), StringDecoder.DecodeString(312652817),
        StringDecoder.DecodeString(312652826), StringDecoder.DecodeString(312652836), StringDecoder.DecodeString(312652949),
        StringDecoder.DecodeString(312476711), StringDecoder.DecodeString(312476730), StringDecoder.DecodeString(312652968),
        StringDecoder.DecodeString(312476721), StringDecoder.DecodeString(312477636), StringDecoder.DecodeString(312477659),
        StringDecoder.DecodeString(312477678), StringDecoder.DecodeString(312477669), StringDecoder.DecodeString(312477688),
        StringDecoder.DecodeString(312652991), StringDecoder.DecodeString(312477583), StringDecoder.DecodeString(312477570),
        StringDecoder.DecodeString(312477593), StringDecoder.DecodeString(312652978), StringDecoder.DecodeString(312652873),
        StringDecoder.DecodeString(312477612), StringDecoder.DecodeString(312477603), StringDecoder.DecodeString(312477622),
        StringDecoder.DecodeString(312477517) };

    /// <summary>
    /// Checked with List.Contains, so unlike the raster list the match here is exact and
    /// case-sensitive.
    /// </summary>
    private static readonly System.Collections.Generic.List<string> unsupportedExtensions = new System.Collections.Generic.List<string>();

    static FontNameResolver()
    {
        unsupportedExtensions.Add(StringDecoder.DecodeString(312477504));
        unsupportedExtensions.Add(StringDecoder.DecodeString(312477527));
        unsupportedExtensions.Add(StringDecoder.DecodeString(312477546));
        unsupportedExtensions.Add(StringDecoder.DecodeString(312477537));
        unsupportedExtensions.Add(StringDecoder.DecodeString(312477556));
    }

    public ListEntry[] BuildSegments(fcl mode)
    {
        // Metafile and Svg take the same path; the mode is passed on so that the fallback keeps
        // it.
        if (mode == fcl.Metafile)
        {
            return this.LoadVectorImage(mode);
        }

        if (mode == fcl.Svg)
        {
            return this.LoadVectorImage(mode);
        }
        return DataSourceFactory.CreateDefault(this.loadingOpenDocImage).BuildSegments(mode);
    }

    #region Private methods

    private ListEntry[] LoadVectorImage(fcl mode)
    {
        System.Collections.Generic.List<string> filesList = new System.Collections.Generic.List<string>();
        // Names come from two places: the keys of one collection and the source name of each
        // descriptor in another. Duplicates are kept.
        foreach (string s in this.loadingOpenDocImage.__nbbeb583b77494f4af8a3e378().bpaw.Keys)
        {
            filesList.Add(s);
        }

        foreach (NamedDescriptor aseFile in this.loadingOpenDocImage.__nbbeb583b77494f4af8a3e378().bpct())
        {
            filesList.Add(aseFile.GetSourceName());
        }

        // Names are trimmed before matching, so a name with surrounding spaces is treated like the
        // bare name.
        for (int i = 0; i < filesList.Count; i++)
        {
            filesList[i] = filesList[i].Trim();
        }

        foreach (string imageFile in filesList)
        {
            // The first qualifying name wins; later names are not examined.
            if (!IsRasterImage(imageFile) && !unsupportedExtensions.Contains(imageFile))
            {
                // The message is formatted from the image's family name and the file name. The
                // flag is true when noBackgroundImages returns false.
                return new ListEntry[]
                {
                    new ListEntry(string.Format(StringDecoder.DecodeString(312477451), this.loadingOpenDocImage.GetFamilyNameText(), imageFile),
                        StringDecoder.DecodeString(312477404), !noBackgroundImages(loadingOpenDocImage))
                };
            }
        }

        // Reached when every name is raster or unsupported, including when there are no names at
        // all.
        return DataSourceFactory.CreateDefault(loadingOpenDocImage).BuildSegments(mode);
    }

    private static bool IsRasterImage(string extension)
    {
        for (int i = 0; i < rasterExtensions.Length; i++)
        {
            // One case-insensitive match among the entries is enough.
            if (string.Compare(rasterExtensions[i], extension, true) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true when the manifest is missing or its point count is zero. Otherwise it returns
    /// true only if none of the colt checks with 1, 2, 8 or 9 succeeds.
    /// </summary>
    private static bool noBackgroundImages(FontFile5 image)
    {
        CodecState3 manifest = image.__nbbeb583b77494f4af8a3e378().bpcj();
        if (manifest == null)
        {
            return true;
        }

        uint version = manifest.GetPointCount();
        if (version == 0)
        {
            return true;
        }

        // Evaluation stops at the first check that succeeds.
        bool result = GlyphChecks.colt(version, (ushort)1) || GlyphChecks.colt(version, (ushort)2) ||
                      GlyphChecks.colt(version, (ushort)8) || GlyphChecks.colt(version, (ushort)9);
        return !result;
    }

    #endregion
}
