/*
 * Recognises and opens an image format that is read as a sequence of boxes through BitReader4.
 * CanLoad checks the handle list of the first box. Load calls ReadImage, which walks the meta
 * box's location, item-info and property children to find the first item of the one handled type,
 * seeks to its data and builds an image with a fallback size. ReadImage also stores the data
 * position in dataOffset, and Load then passes it to AvifRasterLoader, so ReadImage must run
 * before the raster loader is made.
 */
using System;
using SelneNo.FileFormats.Avif;
using SelneNo;
internal sealed class AvifImageLoader : SelneNo.IImageLoader {
    /// <summary>
    /// Stays −1 until ReadImage finds an image item; it is shared between ReadImage and Load.
    /// </summary>
    private System.Int64 dataOffset = -1;

    public SelneNo.Image Load(SelneNo.StreamContainer streamContainer, SelneNo.LoadOptions loadOptions) {
        AvifImage image = ReadImage(streamContainer, loadOptions);
        // ReadImage returns null for every unsupported or incomplete layout, and each such case
        // surfaces here as NotSupportedException.
        if (image == null) {
            throw new System.NotSupportedException(StringTable.GetString(1522793649));
        }

        AvifRasterLoader rasterLoader = new AvifRasterLoader(image, loadOptions, streamContainer, dataOffset);
        image.dmqx(rasterLoader);
        return image;
    }

    public System.Boolean CanLoad(SelneNo.StreamContainer streamContainer) {
        try {
            BitReader4 reader = new BitReader4(streamContainer.Stream, 4);
            System.UInt64 position = reader.GetBitPosition();
            HandleListRecord record = Box2.Read(reader) as HandleListRecord;
            // Rewinds to the start of the first box only when one of the two handle values is
            // present.
            if (record != null && (record.ContainsHandle(1635150182u) || record.ContainsHandle(1635150195u))) {
                reader.SeekToBit((System.Int64)position);
                return true;
            }

            return false;
        } catch (System.Exception) {
            return false;
        }
    }

    private SelneNo.FileFormats.Avif.AvifImage ReadImage(SelneNo.StreamContainer streamContainer,
        SelneNo.LoadOptions loadOptions) {
        System.Collections.Generic.Dictionary<BlockKind, Box2> boxes = new System.Collections.Generic.Dictionary<BlockKind, Box2>();
        BitReader4 reader = new BitReader4(streamContainer.Stream, 4);
        // Reads every top-level box until the stream ends. Dictionary.Add throws on a second box
        // of the same type.
        while (reader.HasMoreBits()) {
            Box2 box = Box2.Read(reader);
            boxes.Add(box.type, box);
        }
        
        Box2 metaBox;
        if (!boxes.TryGetValue(BlockKind.meta, out metaBox)) {
            return null;
        }

        MetaBox meta = metaBox as MetaBox;
        if (meta == null) {
            return null;
        }

        ColorTableSection locations = meta.cdss[BlockKind.iloc] as ColorTableSection;
        EntryArrayBox infos = meta.cdss[BlockKind.iinf] as EntryArrayBox;
        PartitionedBlock properties = meta.cdss[BlockKind.iprp] as PartitionedBlock;
        // A child of the wrong type, or a null entry list, yields null rather than an exception.
        if (locations == null || locations.Entries == null || infos == null || infos.entries == null || properties == null) {
            return null;
        }

        // Width and height come from one property box looked up by a fixed key. They are used only
        // as the image's fallback size.
        BitmapBlock dimensions = properties.rootBlock.ccwf()[1769173093] as BitmapBlock;
        if (dimensions == null) {
            return null;
        }

        System.UInt32 height = dimensions.Height;
        System.UInt32 width = dimensions.Width;
        System.Collections.Generic.List<ContextStack2> containers = new System.Collections.Generic.List<ContextStack2>();

        foreach (FontTableRecord item in infos.entries) {
            System.UInt32 itemType = item.Platform;
            // The listed item types are skipped. Types with no case also fall through, so only the
            // one handled type ends the loop.
            switch (itemType) {
                case 1635135859u:
                case 1635135853u:
                case 1635135846u:
                case 1635135843u:
                case 1635135821u:
                case 1635135811u:
                case 1668114019u:
                    break;
                case 1635135537u:
                    ColorPaletteRecord3 location = null;
                    for (System.Int32 index = 0; index < locations.Entries.Length; index++) {
                        // Item-info entries link to locations by matching Version to identifier,
                        // and the first match wins.
                        if (locations.Entries[index].identifier == item.Version) {
                            location = locations.Entries[index];
                            break;
                        }
                    }

                    if (location == null || location.entries == null || location.entries.Length == 0) {
                        return null;
                    }

                    // Seeks to location.length plus the first entry's vbj, then records the
                    // resulting stream position in dataOffset for the raster loader.
                    reader.SeekToBit(location.length + location.entries[0].vbj);
                    SelneNo.FileFormats.Avif.AvifImage image = new SelneNo.FileFormats.Avif.AvifImage();
                    image.SetFallbackHeight((System.Int32)height);
                    image.SetFallbackWidth((System.Int32)width);
                    ContextStack2 container = image.GetImageContainer();
                    containers.Add(container);
                    dataOffset = reader.Source.Position;
                    return image;
            }
        }

        // No item of the handled type was found.
        return null;
    }
}
