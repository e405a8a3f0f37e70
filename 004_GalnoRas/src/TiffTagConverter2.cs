/*
 * Converts TIFF tags in both directions between the file-format library's TiffDataType objects and
 * the metadata TiffTag classes. Each direction switches on the tag's declared type, casts the tag
 * to the matching concrete class, and moves its ID and values into a new object of the other
 * model. Rationals and signed rationals pass through TiffRationalConverter instead. The two
 * directions handle the same twelve types but differ on anything else: reading toward TiffTag
 * drops unknown types, while writing toward TiffDataType throws.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Formats.Image;

internal sealed class TiffTagConverter2
{
    /// <summary>
    /// A null array gives an empty array rather than null. Tags whose type ToTag does not handle
    /// come back as null and are skipped, so the result can be shorter than the input while keeping
    /// input order.
    /// </summary>
    public TiffTag[] ToTags(SelneNo.FileFormats.Tiff.TiffDataType[] tags)
    {
        if (tags == null)
        {
            return new TiffTag[0];
        }

        var result = new List<TiffTag>();
        foreach (var tag in tags)
        {
            var metadataTag = ToTag(tag);
            if (metadataTag != null)
            {
                result.Add(metadataTag);
            }
        }

        return result.ToArray();
    }

    public TiffTag ToTag(SelneNo.FileFormats.Tiff.TiffDataType tiffTag)
    {
        // The numeric ID is cast straight to the TiffTagID enum, so an ID with no named enum
        // member is still carried as its number.
        TiffTagID tagId = (TiffTagID)tiffTag.Id;
        // The declared TagType picks the concrete class to cast to. If an object's runtime class
        // disagrees with its TagType, the cast throws InvalidCastException instead of falling
        // through.
        switch (tiffTag.TagType)
        {
            case SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.Byte:
                return new TiffByteTag(tagId, ((SelneNo.FileFormats.Tiff.TiffTagTypes.TiffByteType)tiffTag).Values);
            case SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.Ascii:
                return new TiffAsciiTag(tagId, ((SelneNo.FileFormats.Tiff.TiffTagTypes.TiffASCIIType)tiffTag).Text);
            case SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.Short:
                return new TiffShortTag(tagId, ((SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType)tiffTag).Values);
            case SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.Long:
                return new TiffLongTag(tagId, ((SelneNo.FileFormats.Tiff.TiffTagTypes.TiffLongType)tiffTag).Values);
            case SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.Rational:
                // Rational arrays go through TiffRationalConverter, while the other types hand
                // their value array or text across as is.
                return new TiffRationalTag(tagId, TiffRationalConverter.ToAsposeRationalArray(((SelneNo.FileFormats.Tiff.TiffTagTypes.TiffRationalType)tiffTag).Values));
            case SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.SByte:
                return new TiffSByteTag(tagId, ((SelneNo.FileFormats.Tiff.TiffTagTypes.TiffSByteType)tiffTag).Values);
            case SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.Undefined:
                return new TiffUndefinedTag(tagId, ((SelneNo.FileFormats.Tiff.TiffTagTypes.TiffUndefinedType)tiffTag).Data);
            case SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.SShort:
                return new TiffSShortTag(tagId, ((SelneNo.FileFormats.Tiff.TiffTagTypes.TiffSShortType)tiffTag).Values);
            case SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.SLong:
                return new TiffSLongTag(tagId, ((SelneNo.FileFormats.Tiff.TiffTagTypes.TiffSLongType)tiffTag).Values);
            case SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.SRational:
                return new TiffSRationalTag(tagId, TiffRationalConverter.ToNorneToignedRationalArray(((SelneNo.FileFormats.Tiff.TiffTagTypes.TiffSRationalType)tiffTag).Values));
            case SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.Float:
                return new TiffFloatTag(tagId, ((SelneNo.FileFormats.Tiff.TiffTagTypes.TiffFloatType)tiffTag).Values);
            case SelneNo.FileFormats.Tiff.Enums.TiffDataTypes.Double:
                return new TiffDoubleTag(tagId, ((SelneNo.FileFormats.Tiff.TiffTagTypes.TiffDoubleType)tiffTag).Values);
        }

        // Any type outside the twelve cases returns null, which ToTags treats as a tag to skip.
        return null;
    }

    /// <summary>
    /// Unlike ToTags, nothing is filtered here. Every element goes through ToDataType, so a single
    /// null or unsupported tag throws, and no partial array is returned.
    /// </summary>
    public SelneNo.FileFormats.Tiff.TiffDataType[] ToDataTypes(IEnumerable<TiffTag> tags)
    {
        var result = new List<SelneNo.FileFormats.Tiff.TiffDataType>();
        foreach (var tag in tags)
        {
            SelneNo.FileFormats.Tiff.TiffDataType tiffTag = ToDataType(tag);
            result.Add(tiffTag);
        }

        return result.ToArray();
    }

    /// <summary>
    /// A null tag is rejected by Guard.ThrowIfNull before TagType is read. The ID is narrowed to
    /// ushort for the library constructors, and the values are set through object initializers
    /// after construction.
    /// </summary>
    public SelneNo.FileFormats.Tiff.TiffDataType ToDataType(TiffTag tiffTag)
    {
        Guard.ThrowIfNull(tiffTag, "tiffTag");
        switch (tiffTag.TagType)
        {
            case TiffTagType.Byte:
                return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffByteType((ushort)tiffTag.TagID) { Values = ((TiffByteTag)tiffTag).TagValue };
            case TiffTagType.Ascii:
                return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffASCIIType((ushort)tiffTag.TagID) { Text = ((TiffAsciiTag)tiffTag).TagValue };
            case TiffTagType.Short:
                return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffShortType((ushort)tiffTag.TagID) { Values = ((TiffShortTag)tiffTag).TagValue };
            case TiffTagType.Long:
                return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffLongType((ushort)tiffTag.TagID) { Values = ((TiffLongTag)tiffTag).TagValue };
            case TiffTagType.Rational:
                return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffRationalType((ushort)tiffTag.TagID) { Values = TiffRationalConverter.ToAsposeRationalArray(((TiffRationalTag)tiffTag).TagValue) };
            case TiffTagType.SByte:
                return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffSByteType((ushort)tiffTag.TagID) { Values = ((TiffSByteTag)tiffTag).TagValue };
            case TiffTagType.Undefined:
                return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffUndefinedType((ushort)tiffTag.TagID) { Data = ((TiffUndefinedTag)tiffTag).TagValue };
            case TiffTagType.SShort:
                return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffSShortType((ushort)tiffTag.TagID) { Values = ((TiffSShortTag)tiffTag).TagValue };
            case TiffTagType.SLong:
                return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffSLongType((ushort)tiffTag.TagID) { Values = ((TiffSLongTag)tiffTag).TagValue };
            case TiffTagType.SRational:
                return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffSRationalType((ushort)tiffTag.TagID) { Values = TiffRationalConverter.ToNorneToignedRationalArray(((TiffSRationalTag)tiffTag).TagValue) };
            case TiffTagType.Float:
                return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffFloatType((ushort)tiffTag.TagID) { Values = ((TiffFloatTag)tiffTag).TagValue };
            case TiffTagType.Double:
                return new SelneNo.FileFormats.Tiff.TiffTagTypes.TiffDoubleType((ushort)tiffTag.TagID) { Values = ((TiffDoubleTag)tiffTag).TagValue };
        }

        // Unhandled types end here. The message is formatted with the invariant culture, so the ID
        // and type text do not depend on the current culture.
        throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unknown tiff tag: {0}, tag type: {1}", tiffTag.TagID, tiffTag.TagType));
    }
}
