using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Psd;
using ZenviNor.FileFormats.Psd.Resources;
using PsdThumbnailResource = ZenviNor.FileFormats.Psd.Resources.ThumbnailResource;

/// <summary>
/// Maps image resource blocks to internal binary records.
/// </summary>
internal static class PsdResourceMapper
{
    /// <summary>
    /// The converters by resource type.
    /// </summary>
    private static readonly Dictionary<Type, ResourceConverterDelegate> dictionary = new Dictionary<Type, ResourceConverterDelegate>
    {
        { typeof(GridAndGuidesResouce), block => ConvertGridAndGuides((GridAndGuidesResouce)block) },
        { typeof(XmpResouce), ResourceConverters.Instance.ConvertXmpBlock },
        { typeof(UnknownResource), ResourceConverters.Instance.ConvertUnknownBlock },
        { typeof(TransparencyIndexResource), ResourceConverters.Instance.ConvertTransparencyBlock },
        { typeof(PsdThumbnailResource), block => ConvertThumbnail((PsdThumbnailResource)block) },
        { typeof(Thumbnail4Resource), ResourceConverters.Instance.ConvertThumbnail4Block }
    };

    /// <summary>
    /// Converts the resource blocks.
    /// </summary>
    /// <param name="resourceBlocks">The resource blocks.</param>
    /// <returns>The converted records.</returns>
    /// <exception cref="ArgumentException">No resource blocks are given.</exception>
    public static BinaryRecord[] ConvertAll(ResourceBlock[] resourceBlocks)
    {
        // A null or empty array is rejected instead of giving an empty result.
        if (resourceBlocks == null || resourceBlocks.Length == 0) { throw new ArgumentException(ResourceStrings2.GetString(-923321441)); }
        // The dispatch delegate is created once and cached in a static field on first use.
        return Array.ConvertAll<ResourceBlock, BinaryRecord>(resourceBlocks, ResourceConverters.conversions ??= new Converter<ResourceBlock, BinaryRecord>(ResourceConverters.Instance.Dispatch));
    }

    /// <summary>
    /// Converts a grid and guides resource.
    /// </summary>
    /// <param name="gridAndGuidesResource">The grid and guides resource.</param>
    /// <returns>The guide block.</returns>
    private static GuideResourceBlock ConvertGridAndGuides(GridAndGuidesResouce gridAndGuidesResource)
    {
        var guideBlock = new GuideResourceBlock();
        CopyBlockData(gridAndGuidesResource, guideBlock);
        guideBlock.SetGuides(gridAndGuidesResource.GetGuides());
        guideBlock.SetVersion(gridAndGuidesResource.HeaderVersion);
        guideBlock.SetWidth(gridAndGuidesResource.GridCycleX);
        guideBlock.SetHeight(gridAndGuidesResource.GridCycleY);
        return guideBlock;
    }

    /// <summary>
    /// Converts an XMP resource.
    /// </summary>
    /// <param name="xmpResouce">The XMP resource.</param>
    /// <returns>The text record.</returns>
    private static TextRecord3 ConvertXmp(XmpResouce xmpResouce)
    {
        var textRecord = new TextRecord3();
        CopyBlockData(xmpResouce, textRecord);
        textRecord.SetPayload(xmpResouce.GetXmpData());
        return textRecord;
    }

    /// <summary>
    /// Converts an unknown resource.
    /// </summary>
    /// <param name="unknownResource">The unknown resource.</param>
    /// <returns>The raw block.</returns>
    private static RawBytesBlock ConvertUnknown(UnknownResource unknownResource)
    {
        RawBytesBlock rawBlock = new RawBytesBlock(unknownResource.Data);
        CopyBlockData(unknownResource, rawBlock);
        return rawBlock;
    }

    /// <summary>
    /// Converts a transparency index resource.
    /// </summary>
    /// <param name="transparencyIndexResource">The transparency index resource.</param>
    /// <returns>The short record.</returns>
    private static ShortRecord4 ConvertTransparencyIndex(TransparencyIndexResource transparencyIndexResource)
    {
        var shortRecord = new ShortRecord4();
        CopyBlockData(transparencyIndexResource, shortRecord);
        shortRecord.SetShortValue(transparencyIndexResource.TransparencyIndex);
        return shortRecord;
    }

    /// <summary>
    /// Converts a thumbnail resource.
    /// </summary>
    /// <param name="thumbnailResource">The thumbnail resource.</param>
    /// <returns>The thumbnail record.</returns>
    private static ThumbnailResource ConvertThumbnail(PsdThumbnailResource thumbnailResource)
    {
        ThumbnailResource thumbnail = new ThumbnailResource();
        CopyThumbnailData(thumbnailResource, thumbnail);
        return thumbnail;
    }

    /// <summary>
    /// Converts a thumbnail4 resource.
    /// </summary>
    /// <param name="thumbnail4Resource">The thumbnail4 resource.</param>
    /// <returns>The thumbnail record.</returns>
    private static DefaultOptions ConvertThumbnail4(Thumbnail4Resource thumbnail4Resource)
    {
        // The thumbnail4 record is filled through the same copy as the plain thumbnail, so the
        // target type must accept the thumbnail record fields.
        DefaultOptions thumbnail = new DefaultOptions();
        CopyThumbnailData(thumbnail4Resource, thumbnail);
        return thumbnail;
    }

    /// <summary>
    /// Copies the common resource block data.
    /// </summary>
    /// <param name="resourceBlock">The resource block.</param>
    /// <param name="record">The target record.</param>
    private static void CopyBlockData(ResourceBlock resourceBlock, BinaryRecord record)
    {
        // The resource id is stored in Level and the kind value is cast directly, so both
        // enumerations must share the same numeric values.
        record.Level = resourceBlock.ID;
        record.Name = resourceBlock.Name;
        record.SetKind((BinaryRecord.RecordKind)resourceBlock.GetKind());
    }

    /// <summary>
    /// Copies the thumbnail data.
    /// </summary>
    /// <param name="thumbnailResource">The thumbnail resource.</param>
    /// <param name="imageResource">The target thumbnail record.</param>
    private static void CopyThumbnailData(PsdThumbnailResource thumbnailResource, ThumbnailResource imageResource)
    {
        CopyBlockData(thumbnailResource, imageResource);
        // Metadata is set only when JPEG options exist; otherwise the target keeps whatever
        // metadata it had.
        if (thumbnailResource.JpegOptions != null)
        {
            imageResource.SetMetadata(ExportMapper.ConvertJpeg(thumbnailResource.JpegOptions));
        }
        imageResource.SetThumbnailFormat(thumbnailResource.GetFormat());
        imageResource.SetWidth(thumbnailResource.Width);
        imageResource.SetHeight(thumbnailResource.Height);
        imageResource.SetBitsPerPixel(thumbnailResource.BitsPixel);
        imageResource.SetPlaneCount(thumbnailResource.PlanesCount);
        // The 32-bit ARGB thumbnail data goes to the color table and the raw thumbnail data to the
        // colors.
        imageResource.SetColorTable(thumbnailResource.ThumbnailArgb32Data);
        imageResource.SetColors(thumbnailResource.ThumbnailData);
    }

    /// <summary>
    /// Converter callbacks.
    /// </summary>
    [Serializable]
    private sealed class ResourceConverters
    {
        public static Converter<ResourceBlock, BinaryRecord> conversions;
        public static readonly ResourceConverters Instance = new ResourceConverters();

        /// <summary>
        /// Converts a block with the converter registered for its type.
        /// </summary>
        /// <param name="resourceBlock">The resource block.</param>
        internal BinaryRecord Dispatch(ResourceBlock resourceBlock)
        {
            // Lookup is by the exact runtime type, so a subclass of a registered resource type, or
            // any unregistered type, throws KeyNotFoundException.
            return dictionary[resourceBlock.GetType()](resourceBlock);
        }

        /// <summary>
        /// Converts an XMP resource.
        /// </summary>
        /// <param name="resourceBlock">The resource block.</param>
        internal BinaryRecord ConvertXmpBlock(ResourceBlock resourceBlock)
        {
            return PsdResourceMapper.ConvertXmp((XmpResouce)resourceBlock);
        }

        /// <summary>
        /// Converts an unknown resource.
        /// </summary>
        /// <param name="resourceBlock">The resource block.</param>
        internal BinaryRecord ConvertUnknownBlock(ResourceBlock resourceBlock)
        {
            return PsdResourceMapper.ConvertUnknown((UnknownResource)resourceBlock);
        }

        /// <summary>
        /// Converts a transparency index resource.
        /// </summary>
        /// <param name="resourceBlock">The resource block.</param>
        internal BinaryRecord ConvertTransparencyBlock(ResourceBlock resourceBlock)
        {
            return PsdResourceMapper.ConvertTransparencyIndex((TransparencyIndexResource)resourceBlock);
        }

        /// <summary>
        /// Converts a thumbnail4 resource.
        /// </summary>
        /// <param name="resourceBlock">The resource block.</param>
        internal BinaryRecord ConvertThumbnail4Block(ResourceBlock resourceBlock)
        {
            return PsdResourceMapper.ConvertThumbnail4((Thumbnail4Resource)resourceBlock);
        }
    }

    private delegate BinaryRecord ResourceConverterDelegate(ResourceBlock block);
}
