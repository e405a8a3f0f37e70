/// <summary>
/// Reads a box-structured image stream into an AvifImage sized from the primary item's properties.
/// IsAvifStream looks only at the leading file-type box and accepts either of two brand codes. Load
/// calls ReadHeader, which parses the top-level boxes and records primaryOffset and alphaOffset in
/// instance fields. Load then gives both offsets to an AvifRasterLoader and attaches that loader to
/// the image, so the header has to be read again on every call before the loader is built. Either
/// offset stays -1 when its item has no location entry.
/// </summary>
internal sealed class AvifImageLoader : SelneNo.IImageLoader
{
    /// <summary>
    /// Data offset of the primary item as found by FindItemOffset; -1 until ReadHeader finds one.
    /// </summary>
    private long primaryOffset = -1L;

    /// <summary>
    /// Offset of a non-primary item that carries a named property with the decoded prefix; while it
    /// stays -1 the image is marked as having no alpha.
    /// </summary>
    private long alphaOffset = -1L;

    public SelneNo.Image Load(SelneNo.StreamContainer A_0, SelneNo.LoadOptions A_1)
    {
        SelneNo.FileFormats.Avif.AvifImage avifImage = ReadHeader(A_0, A_1);
        // Null stands for every layout ReadHeader rejects: no meta box, a missing item table, no
        // size property, dimensions too large, or no primary item of the expected type.
        if (avifImage == null)
        {
            throw new System.NotSupportedException(StringDecoder.DecodeString(312907989));
        }
        // Created only after ReadHeader has run, because it captures the offsets that call has
        // just set.
        AvifRasterLoader loader = new AvifRasterLoader(avifImage, A_1, A_0, primaryOffset, alphaOffset);
        avifImage.__nf0771defe08937e987712e51(loader, null);
        return avifImage;
    }

    public bool IsAvifStream(SelneNo.StreamContainer container)
    {
        // Any exception while reading counts as "not recognised" and is not passed on.
        try
        {
            BitStreamReader reader = new BitStreamReader(container.Stream, 4);
            ulong position = reader.BitPosition();
            FileTypeBox fileType = Box.Read(reader) as FileTypeBox;
            if (fileType == null)
            {
                return false;
            }
            if (fileType.HasBrand(1635150182u) || fileType.HasBrand(1635150195u))
            {
                // Rewinds to where the file-type box began before reporting success.
                reader.SeekTo((long)position);
                return true;
            }
            return false;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    private SelneNo.FileFormats.Avif.AvifImage ReadHeader(SelneNo.StreamContainer container, SelneNo.LoadOptions options)
    {
        // Reset at the start, so offsets from a previously read stream cannot carry over into this
        // one.
        primaryOffset = -1L;
        alphaOffset = -1L;
        PrimaryItemBox sizeBox = null;
        ItemInfoBox2 primaryItem = null;
        System.Collections.Generic.Dictionary<BoxType, Box> dictionary = new System.Collections.Generic.Dictionary<BoxType, Box>();
        BitStreamReader reader = new BitStreamReader(container.Stream, 4);
        // Reads top-level boxes until the stream ends; TryAdd keeps the first box of each type and
        // ignores later duplicates.
        while (reader.HasMoreBits())
        {
            Box box = Box.Read(reader);
            dictionary.TryAdd(box.BoxType, box);
        }
        Box metaBox;
        if (!dictionary.TryGetValue(BoxType.meta, out metaBox))
        {
            return null;
        }
        MetaBox meta = metaBox as MetaBox;
        if (meta == null)
        {
            return null;
        }
        EntryTable locations = meta.Items[BoxType.LocationRecord] as EntryTable;
        ItemInfoBox itemInfo = meta.Items[BoxType.iinf] as ItemInfoBox;
        ItemPropertiesBox propertiesBox = meta.Items[BoxType.iprp] as ItemPropertiesBox;
        ObjectRecord3 primaryItemBox = meta.Items[BoxType.pitm] as ObjectRecord3;
        // All four meta entries are required, and a null or wrongly typed entry ends the parse
        // with null.
        if (locations == null || itemInfo == null || propertiesBox == null || primaryItemBox == null)
        {
            return null;
        }
        // Properties are grouped by item id, and a property list must exist for the primary item.
        System.Collections.Generic.Dictionary<uint, System.Collections.Generic.List<Box>> properties = propertiesBox.actk();
        uint primaryItemId = primaryItemBox.bejd;
        System.Collections.Generic.List<Box> primaryProperties;
        if (properties == null || !properties.TryGetValue(primaryItemId, out primaryProperties) || primaryProperties == null)
        {
            return null;
        }
        // The first PrimaryItemBox among the primary item's properties supplies height and width,
        // and any later one is ignored.
        foreach (Box property in primaryProperties)
        {
            PrimaryItemBox candidate = property as PrimaryItemBox;
            if (candidate != null)
            {
                sizeBox = candidate;
                break;
            }
        }
        if (sizeBox == null)
        {
            return null;
        }
        uint height = sizeBox.ayvr;
        uint width = sizeBox.ayvq;
        // Both values are cast to int below, so values above int.MaxValue are rejected here
        // instead of wrapping to negative sizes.
        if (height > int.MaxValue || width > int.MaxValue)
        {
            return null;
        }
        // Only items of one fixed type code are looked at. The primary item is remembered, and
        // each other such item is checked for the named property, so the last match found sets
        // alphaOffset.
        foreach (ItemInfoBox2 item in itemInfo.ayvl)
        {
            if (item.butc != 1635135537u)
            {
                continue;
            }
            if (item.buta == primaryItemId)
            {
                primaryItem = item;
                continue;
            }
            System.Collections.Generic.List<Box> value;
            if (!properties.TryGetValue(item.buta, out value))
            {
                continue;
            }
            foreach (Box item2 in value)
            {
                NamedDataBlock named = item2 as NamedDataBlock;
                if (named != null && named.Name.StartsWith(StringDecoder.DecodeString(312907916), System.StringComparison.Ordinal))
                {
                    alphaOffset = FindItemOffset(locations, item.buta);
                    break;
                }
            }
        }
        // Without a matching primary item no image is built, even when an alpha item was found.
        if (primaryItem != null)
        {
            primaryOffset = FindItemOffset(locations, primaryItem.buta);
            SelneNo.FileFormats.Avif.AvifImage avifImage = new SelneNo.FileFormats.Avif.AvifImage();
            avifImage.SetStoredHeight((int)height);
            avifImage.SetStoredWidth((int)width);
            avifImage.SetStoredAlpha(alphaOffset >= 0);
            return avifImage;
        }
        return null;
    }

    /// <summary>
    /// Returns the result for the first entry whose columns equals the id, adding count to the anaj
    /// of its first element; for example, count 1000 and anaj 24 give 1024. Returns -1 when no
    /// entry matches.
    /// </summary>
    private static long FindItemOffset(EntryTable table, uint itemId)
    {
        foreach (ElementSet entry in table.Entries)
        {
            if (entry.columns == itemId)
            {
                return entry.count + entry.elements[0].anaj;
            }
        }
        return -1L;
    }
}
