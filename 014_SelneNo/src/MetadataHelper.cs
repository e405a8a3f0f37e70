/*
 * Static helpers that read, replace, copy and stamp image metadata of two kinds, XMP packets and
 * EXIF data, on objects exposing IHasXmpData or IHasExifData. The Update methods create a missing
 * container and stamp it with the current UTC time. The Set and Sync methods assign new metadata
 * only when the target supports that kind. The orientation helpers read EXIF orientation,
 * defaulting to TopLeft, and map it to a RotateFlipType. A date parser handles HTTP last-modified
 * strings through a chain of fallbacks.
 */
using SelneNo;
using SelneNo.Exceptions;
using SelneNo.Exif;
using SelneNo.Exif.Enums;
using SelneNo.Metadata;
using SelneNo.Xmp;
using SelneNo.Xmp.Schemas.XmpBaseSchema;
using SelneNo.Xmp.Types.Basic;
using System;
using System.Globalization;

/// <summary>
/// Provides common utilities for working with image metadata.
/// </summary>
[Api]
internal static class MetadataHelper
{
    /// <summary>
    /// Exact patterns tried first by TryParseHttpLastModifiedDateString before any looser parsing.
    /// </summary>
    private static readonly string[] stringFormats = new string[]
    {
        StringDecoder.DecodeString(312913442), StringDecoder.DecodeString(312913465), StringDecoder.DecodeString(312914379),
        StringDecoder.DecodeString(312914386), StringDecoder.DecodeString(312534388), StringDecoder.DecodeString(312914424),
        StringDecoder.DecodeString(312914334), StringDecoder.DecodeString(312914341),
        StringDecoder.DecodeString(312914244), StringDecoder.DecodeString(312502429),
        StringDecoder.DecodeString(312914261), StringDecoder.DecodeString(312914299),
        StringDecoder.DecodeString(312914204), StringDecoder.DecodeString(312914424),
        StringDecoder.DecodeString(312914334), StringDecoder.DecodeString(312914239)
    };

    /// <summary>
    /// Returns the image's UpdateModifiedDate flag, so true also means the modified date was just
    /// set to now.
    /// </summary>
    [Api]
    public static bool ApplyModifiedDate(RasterImage image)
    {
        if (image.UpdateModifiedDate)
        {
            image.SetModifiedDateToNow();
        }

        return image.UpdateModifiedDate;
    }

    /// <summary>
    /// Allocates an image metadata packet for <paramref name="packet"/> field, if it is null.
    /// Updates an image metadata packet with the current metadata date.
    /// </summary>
    /// <returns>Reference to the updated XMP packet.</returns>
    [Api]
    public static XmpPacketWrapper UpdatePacket(XmpPacketWrapper packet)
    {
        if (packet == null)
        {
            // A new packet gets a fresh GUID string in its header, so two packets created here
            // have different headers.
            var guid = Guid.NewGuid();
            packet = new XmpPacketWrapper(new XmpHeaderPi(guid.ToString()), new XmpTrailerPi(true), new XmpMeta());
        }

        // The basic package is looked up by name and added when absent, so the date stamp below
        // always has a target.
        var basicPackage = packet.GetPackage(StringDecoder.DecodeString(312908771));
        if (basicPackage == null)
        {
            basicPackage = new XmpBasicPackage();
            packet.AddPackage(basicPackage);
        }

        basicPackage.SetXmpTypeValue(StringDecoder.DecodeString(312914112), new XmpDate(DateTime.UtcNow));

        return packet;
    }

    [Api]
    public static ExifData UpdateExifData(ExifData exifData)
    {
        if (exifData == null)
        {
            // A null input yields a new ExifData, so callers must use the returned reference
            // rather than their original variable.
            exifData = new ExifData();
        }

        exifData.SetModifiedDate(DateTime.UtcNow);

        return exifData;
    }

    /// <summary>
    /// Parses a date from the string format in the last modified HTTP header.
    /// </summary>
    /// <param name="str">The formatted string representation.</param>
    /// <param name="dateTime">The parsed date.</param>
    /// <param name="toUniversal">If true the date converted from local to universal time.</param>
    /// <returns>True if successful date parsed.</returns>
    [Api]
    public static bool TryParseHttpLastModifiedDateString(string str, out DateTime dateTime,
        bool toUniversal)
    {
        // Parsing goes from strict to loose: exact formats first, then a general parse with
        // RoundtripKind, which keeps the Kind implied by a zone in the string, then a plain
        // general parse.
        dateTime = DateTime.MinValue;
        bool result;
        if (DateTime.TryParseExact(str, stringFormats, CultureInfo.InvariantCulture,
                DateTimeStyles.AllowWhiteSpaces,
                out dateTime))
        {
            result = true;
        }
        else if (DateTime.TryParse(str, CultureInfo.InvariantCulture,
                     DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.AllowTrailingWhite |
                     DateTimeStyles.AllowInnerWhite | DateTimeStyles.RoundtripKind, out dateTime))
        {
            result = true;
        }
        else
        {
            result = DateTime.TryParse(str, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces,
                out dateTime);
        }

        // ToUniversalTime leaves a Utc value unchanged and treats Local and Unspecified values as
        // local time, so a string without a zone is shifted by the machine's offset.
        if (result && toUniversal)
        {
            dateTime = dateTime.ToUniversalTime();
        }

        return result;
    }

    [Api]
    public static bool SyncMetadataReferences(IHasMetadata source, IImageMetadataFormat newData,
        FileFormat fileFormat)
    {
        // Null source or data returns false before any ImageMetadata is built.
        if (source == null || newData == null)
        {
            return false;
        }

        var result = false;
        // Assignments go through an ImageMetadata built over source and fileFormat, and each kind
        // is set only when IsXmpDataAllowed or IsExifDataAllowed passes for the format.
        var imageMetadata = new ImageMetadata(fileFormat, source);
        var xmpPacket = newData as XmpPacketWrapper;
        if (xmpPacket != null)
        {
            if (ImageMetadata.IsXmpDataAllowed(fileFormat))
            {
                imageMetadata.XmpData = xmpPacket;
                result = true;
            }
        }

        var exifData = newData as ExifData;
        if (exifData != null && ImageMetadata.IsExifDataAllowed(fileFormat))
        {
            imageMetadata.ExifData = exifData;
            result = true;
        }

        // True means at least one kind was assigned; data whose kind the format rejects leaves
        // source unchanged and gives false.
        return result;
    }

    [Api]
    public static bool SourceExpectsMetadataType(IHasMetadata source, IImageMetadataFormat metadata,
        FileFormat format)
    {
        // The lookup uses the exact runtime type of metadata as the key, so a type missing from
        // RelatedImageFormatTypes gives false even when a base type is listed.
        return source != null && metadata != null && ImageMetadata.RelatedImageFormatTypes.TryGetValue(
            metadata.GetType(), out FileFormat[] formatTypesBindings) &&
               (Array.IndexOf(formatTypesBindings, format) >= 0);
    }

    [Api]
    public static ExifData Exif(IHasMetadata source)
    {
        var hasExifData = source as IHasExifData;
        return hasExifData == null ? null : hasExifData.ExifData;
    }

    [Api]
    public static bool SetExif(IHasMetadata source, IImageMetadataFormat metadata)
    {
        var hasExifData = source as IHasExifData;
        var exifData = metadata as ExifData;
        // A null metadata clears the EXIF data. Metadata of another type returns false and changes
        // nothing.
        if (hasExifData != null && (metadata == null || exifData != null))
        {
            hasExifData.ExifData = exifData;
            return true;
        }

        return false;
    }

    [Api]
    public static XmpPacketWrapper Xmp(IHasMetadata source)
    {
        var hasExifData = source as IHasXmpData;
        return hasExifData == null ? null : hasExifData.XmpData;
    }

    [Api]
    public static bool SetXmp(IHasMetadata source, IImageMetadataFormat metadata)
    {
        var hasExifData = source as IHasXmpData;
        var xmpData = metadata as XmpPacketWrapper;
        // Same rule as SetExif: null clears the XMP data, and other types are rejected with false.
        if (hasExifData != null && (metadata == null || xmpData != null))
        {
            hasExifData.XmpData = xmpData;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each kind is transferred only when both source and dest expose it; a null source or dest
    /// simply skips that kind.
    /// </summary>
    public static void CopyMetadata(IHasMetadata source, IHasMetadata dest)
    {
        if ((source as IHasXmpData) is { } hasXmpDataSource)
        {
            if ((dest as IHasXmpData) is { } hasXmpDataDest)
            {
                hasXmpDataDest.XmpData = hasXmpDataSource.XmpData;
            }
        }

        if ((source as IHasExifData) is { } hasExifDataSource)
        {
            if ((dest as IHasExifData) is { } hasExifDataDest)
            {
                hasExifDataDest.ExifData = hasExifDataSource.ExifData;
            }
        }
    }

    [Api]
    public static bool TryGetOrientation(IHasExifData setting, out ExifOrientation result)
    {
        // A missing setting, missing ExifData or null Orientation all yield TopLeft; the return
        // value tells whether a real value was found.
        result = setting?.ExifData?.Orientation ?? ExifOrientation.TopLeft;
        return setting?.ExifData?.Orientation != null;
    }

    [Api]
    public static ExifOrientation GetOrientation(Image setting)
    {
        // The bool result is dropped, so an image without orientation is indistinguishable from
        // one tagged TopLeft.
        TryGetOrientation(setting, out var result);
        return result;
    }

    [Api]
    public static RotateFlipType GetRotateFlipType(ExifOrientation orientation)
    {
        // Example: RightTop maps to Rotate90FlipNone, and LeftBottom combines the 90-degree turn
        // with flips on both axes.
        switch (orientation)
        {
            case ExifOrientation.TopLeft:
                return RotateFlipType.RotateNoneFlipNone;
            case ExifOrientation.TopRight:
                return RotateFlipType.RotateNoneFlipX;
            case ExifOrientation.BottomRight:
                return RotateFlipType.RotateNoneFlipXY;
            case ExifOrientation.BottomLeft:
                return RotateFlipType.RotateNoneFlipY;
            case ExifOrientation.LeftTop:
                return RotateFlipType.Rotate90FlipX;
            case ExifOrientation.RightTop:
                return RotateFlipType.Rotate90FlipNone;
            case ExifOrientation.RightBottom:
                return RotateFlipType.Rotate90FlipY;
            case ExifOrientation.LeftBottom:
                return RotateFlipType.Rotate90FlipXY;
            default:
                // Reached only for values outside the eight named orientations, such as a cast
                // integer.
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312914157),
                    StringDecoder.DecodeString(312914144));
        }
    }

    [Api]
    public static void ResetOrientation(Image image)
    {
        ResetExifOrientation(image);
    }

    [Api]
    public static void ResetExifOrientation(IHasExifData setting)
    {
        SetOrientation(setting, ExifOrientation.TopLeft);
    }

    [Api]
    public static void SetOrientation(IHasExifData setting, ExifOrientation orientation)
    {
        // Without ExifData nothing happens; no EXIF container is created to hold the orientation.
        var exifData = setting?.ExifData;
        if (exifData != null)
        {
            exifData.Orientation = orientation;
        }
    }
}
