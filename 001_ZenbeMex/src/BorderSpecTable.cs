/*
 * Maps a border kind to a CellBorders entry from a table that is built on first use and then
 * shared. GetBorderSpec first folds the kind through NormalizeBorderKind, then looks up the table
 * by the kind's integer value. LoadBorderSpecs fills the table once by reading each matching
 * element of an XML resource into a CellBorders with four integer settings and eight border
 * images. Each entry is stored under its GetResolution() value, which is the number GetBorderSpec
 * later looks up. DenormalizeBorderKind maps the folded kinds in the 208 to 213 range back to
 * their originals.
 */
using System;
using ZenbeMex;

internal sealed class BorderSpecTable
{
    /// <summary>
    /// Filled once by GetBorderSpecs under syncRoot. It is volatile so that a thread skipping the
    /// lock sees the fully built list, not a partly published reference.
    /// </summary>
    private static volatile IndexedList<CellBorders> borderSpecs;
    public BorderSpecTable()
    {
    }

    private static readonly object syncRoot = new object();

    internal static CellBorders GetBorderSpec(BorderKind kind)
    {
        kind = NormalizeBorderKind(kind);
        // The folded kind's integer value is the key under which LoadBorderSpecs stored the entry.
        // A null result raises InvalidOperationException rather than handing callers a missing
        // spec.
        CellBorders spec = GetBorderSpecs()[(int)kind];
        if (spec != null)
        {
            return spec;
        }

        throw new System.InvalidOperationException(StringTable2.Lookup(-2077001418));
    }

    internal static BorderKind NormalizeBorderKind(BorderKind kind)
    {
        // Folds kinds 228 to 234 onto other kinds whose specs are in the table. For example, 229
        // becomes 208 and 234 becomes 213. Kind 235 is listed but falls through to default, so it
        // and any kind not listed come back unchanged.
        switch (kind)
        {
            case (BorderKind)228:
                return (BorderKind)121;
            case (BorderKind)229:
                return (BorderKind)208;
            case (BorderKind)230:
                return (BorderKind)209;
            case (BorderKind)231:
                return (BorderKind)210;
            case (BorderKind)232:
                return (BorderKind)211;
            case (BorderKind)233:
                return (BorderKind)212;
            case (BorderKind)234:
                return (BorderKind)213;
            case (BorderKind)235:
            default:
                return kind;
        }
    }

    internal static BorderKind DenormalizeBorderKind(BorderKind kind)
    {
        // Reverses the 229 to 234 folds only, so 210 returns 231. Kind 121 has no reverse case, so
        // a kind that was folded from 228 comes back as 121.
        switch (kind)
        {
            case (BorderKind)208:
                return (BorderKind)229;
            case (BorderKind)209:
                return (BorderKind)230;
            case (BorderKind)210:
                return (BorderKind)231;
            case (BorderKind)211:
                return (BorderKind)232;
            case (BorderKind)212:
                return (BorderKind)233;
            case (BorderKind)213:
                return (BorderKind)234;
            default:
                return kind;
        }
    }

    private static IndexedList<CellBorders> LoadBorderSpecs()
    {
        IndexedList<CellBorders> specs = new IndexedList<CellBorders>();
        using (System.IO.Stream stream = ResourceLoader4.OpenResource(StringTable2.Lookup(-2077001380)))
        {
            XmlReaderWrapper reader = new XmlReaderWrapper(stream);
            while (reader.MoveToElement(StringTable2.Lookup(-2077001308)))
            {
                // Each of the four integers is read with a fallback string when the attribute is
                // absent, then parsed by Convert.ToInt32. A value that does not parse throws and
                // ends the whole load.
                CellBorders spec = new CellBorders(System.Convert.ToInt32(reader.GetAttribute(StringTable2.Lookup(-2076903949), StringTable2.Lookup(-2077001319))), System.Convert.ToInt32(reader.GetAttribute(StringTable2.Lookup(-2077001328), StringTable2.Lookup(-2076847721))), System.Convert.ToInt32(reader.GetAttribute(StringTable2.Lookup(-2077001338), StringTable2.Lookup(-2076847721))), System.Convert.ToInt32(reader.GetAttribute(StringTable2.Lookup(-2077001291), StringTable2.Lookup(-2076847721))));
                // Eight images are set: top and bottom at indices 0, 1 and 2, and left and right
                // at index 1 only. A missing attribute gives an empty name, and LoadBorderImage
                // turns that into an empty array.
                spec.SetBorder(ZenbeMex.BorderType.Top, (BorderIndex)0, LoadBorderImage(reader.GetAttribute(StringTable2.Lookup(-2076802093), string.Empty)));
                spec.SetBorder(ZenbeMex.BorderType.Top, (BorderIndex)1, LoadBorderImage(reader.GetAttribute(StringTable2.Lookup(-2076887458), string.Empty)));
                spec.SetBorder(ZenbeMex.BorderType.Top, (BorderIndex)2, LoadBorderImage(reader.GetAttribute(StringTable2.Lookup(-2076874521), string.Empty)));
                spec.SetBorder(ZenbeMex.BorderType.Left, (BorderIndex)1, LoadBorderImage(reader.GetAttribute(StringTable2.Lookup(-2076887522), string.Empty)));
                spec.SetBorder(ZenbeMex.BorderType.Right, (BorderIndex)1, LoadBorderImage(reader.GetAttribute(StringTable2.Lookup(-2076887506), string.Empty)));
                spec.SetBorder(ZenbeMex.BorderType.Bottom, (BorderIndex)0, LoadBorderImage(reader.GetAttribute(StringTable2.Lookup(-2076802102), string.Empty)));
                spec.SetBorder(ZenbeMex.BorderType.Bottom, (BorderIndex)1, LoadBorderImage(reader.GetAttribute(StringTable2.Lookup(-2076873746), string.Empty)));
                spec.SetBorder(ZenbeMex.BorderType.Bottom, (BorderIndex)2, LoadBorderImage(reader.GetAttribute(StringTable2.Lookup(-2076802111), string.Empty)));
                specs.Add(spec.GetResolution(), spec);
            }
        }

        return specs;
    }

    private static IndexedList<CellBorders> GetBorderSpecs()
    {
        // Double-checked locking. The outer test avoids the lock once the table exists, and the
        // inner test stops a second thread that waited on the lock from loading the table again.
        if (borderSpecs == null)
        {
            lock (syncRoot)
            {
                if (borderSpecs == null)
                {
                    borderSpecs = LoadBorderSpecs();
                }
            }
        }

        return borderSpecs;
    }

    private static byte[] LoadBorderImage(string name)
    {
        try
        {
            // The name is formatted into a resource path. The bytes read from that resource get a
            // header built from ImageInfo2.Create(1, 1, 96d). Any failure, such as a missing
            // resource, returns an empty array instead, so one bad image does not stop the table
            // from loading.
            using (System.IO.Stream stream = ResourceLoader4.OpenResource(string.Format(StringTable2.Lookup(-2077001279), name)))
            {
                ImageInfo2 info = ImageInfo2.Create(1, 1, 96d);
                return ImageCodecHelper.PrependHeader(StreamUtil.ReadAllBytes(stream), info);
            }
        }
        catch
        {
            return new byte[0];
        }
    }
}
