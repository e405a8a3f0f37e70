/// <summary>
/// Static helpers that read, create, stamp and move XMP and EXIF metadata on images, and that
/// translate EXIF orientation into a rotate-and-flip operation. Most methods test the target
/// against IHasXmpData or IHasExifData and return false or do nothing when it does not implement
/// the interface, so callers get a bool rather than an exception. TryParseDate tries the date
/// formats in order before two looser parses.
/// </summary>
[SingleUse]
internal static class ImageMetadataHelper
{
    /// <summary>
    /// These exact formats are tried first by TryParseDate with surrounding whitespace allowed.
    /// Parsing uses the invariant culture, so results do not depend on the machine's locale.
    /// </summary>
    private static readonly string[] dateFormats = new string[16]
    {
        StringTable.GetString(1522788477),
        StringTable.GetString(1522788454),
        StringTable.GetString(1522788436),
        StringTable.GetString(1522788429),
        StringTable.GetString(1522907640),
        StringTable.GetString(1522788391),
        StringTable.GetString(1522788377),
        StringTable.GetString(1522788594),
        StringTable.GetString(1522788563),
        StringTable.GetString(1522873578),
        StringTable.GetString(1522788546),
        StringTable.GetString(1522788516),
        StringTable.GetString(1522788507),
        StringTable.GetString(1522788391),
        StringTable.GetString(1522788377),
        StringTable.GetString(1522789240)
    };

    [SingleUse]
    public static bool RefreshModifiedDate(SelneNo.RasterImage image)
    {
        // dkcj runs only when UpdateModifiedDate is set, and the flag is returned so the caller
        // knows whether dkcj ran.
        if (image.UpdateModifiedDate)
            image.dkcj();
        return image.UpdateModifiedDate;
    }

    [SingleUse]
    public static SelneNo.Xmp.XmpPacketWrapper EnsureXmpPacket(
        SelneNo.Xmp.XmpPacketWrapper packet)
    {
        // A missing packet is replaced by a new one that has a fresh GUID string in its header, a
        // trailer built with true, and empty meta.
        if (packet == null)
        {
            System.Guid guid = System.Guid.NewGuid();
            SelneNo.Xmp.XmpHeaderPi xmpHeaderPi = new SelneNo.Xmp.XmpHeaderPi(guid.ToString());
            SelneNo.Xmp.XmpTrailerPi xmpTrailerPi = new SelneNo.Xmp.XmpTrailerPi(true);
            SelneNo.Xmp.XmpMeta meta = new SelneNo.Xmp.XmpMeta();
            packet = new SelneNo.Xmp.XmpPacketWrapper(xmpHeaderPi, xmpTrailerPi, meta);
        }
        SelneNo.Xmp.XmpPackage package = packet.GetPackage(StringTable.GetString(1522794271));
        // If the packet lacks the package looked up by that name, a new XmpBasicPackage is added.
        // The following property assignment, stamped with the current UTC time, then always has a
        // package to land in.
        if (package == null)
        {
            package = (SelneNo.Xmp.XmpPackage) new SelneNo.Xmp.Schemas.XmpBaseSchema.XmpBasicPackage();
            packet.AddPackage(package);
        }
        package.SetXmpTypeValue(StringTable.GetString(1522789215), (SelneNo.Xmp.Types.XmpValue) new SelneNo.Xmp.Types.Basic.XmpDate(System.DateTime.UtcNow));
        return packet;
    }

    [SingleUse]
    public static SelneNo.Exif.ExifData EnsureExifData(
        SelneNo.Exif.ExifData exif)
    {
        // A null argument gets a new ExifData. Either way djzc receives the current UTC time
        // before the object is returned.
        SelneNo.Exif.ExifData exifData = exif ?? new SelneNo.Exif.ExifData();
        exifData.djzc(new System.DateTime?(System.DateTime.UtcNow));
        return exifData;
    }

    [SingleUse]
    public static bool TryParseDate(string text, out System.DateTime result, bool toUniversal)
    {
        result = System.DateTime.MinValue;
        // Three attempts run in order: the exact formats, then a general parse with RoundtripKind
        // so that offsets and a trailing Z keep their kind, then a plain general parse. If all
        // three fail, result is DateTime.MinValue and no UTC conversion happens.
        bool flag = System.DateTime.TryParseExact(text, ImageMetadataHelper.dateFormats, (System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out result) || System.DateTime.TryParse(text, (System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.RoundtripKind | System.Globalization.DateTimeStyles.AllowWhiteSpaces, out result) || System.DateTime.TryParse(text, (System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out result);
        // Only a successful parse is converted. A UTC value stays unchanged, while a Local or
        // Unspecified value is treated as local time by ToUniversalTime.
        if (flag & toUniversal)
            result = result.ToUniversalTime();
        return flag;
    }

    [SingleUse]
    public static bool TrySetMetadata(SelneNo.IHasMetadata target, SelneNo.Metadata.IImageMetadataFormat metadata, SelneNo.FileFormat format)
    {
        // The ImageMetadata wrapper is built around target. The metadata goes to its XmpData or
        // ExifData only when doxz or doya accepts the format, and true means at least one
        // assignment happened.
        if (target == null || metadata == null)
            return false;
        bool flag = false;
        SelneNo.Metadata.ImageMetadata imageMetadata = new SelneNo.Metadata.ImageMetadata(new SelneNo.FileFormat?(format), target);
        SelneNo.Xmp.XmpPacketWrapper xmpPacketWrapper = metadata as SelneNo.Xmp.XmpPacketWrapper;
        if (xmpPacketWrapper != null && SelneNo.Metadata.ImageMetadata.doxz(format))
        {
            imageMetadata.XmpData = xmpPacketWrapper;
            flag = true;
        }
        SelneNo.Exif.ExifData exifData = metadata as SelneNo.Exif.ExifData;
        if (exifData != null && SelneNo.Metadata.ImageMetadata.doya(format))
        {
            imageMetadata.ExifData = exifData;
            flag = true;
        }
        return flag;
    }

    [SingleUse]
    public static bool IsMetadataSupported(SelneNo.IHasMetadata target, SelneNo.Metadata.IImageMetadataFormat metadata, SelneNo.FileFormat format)
    {
        SelneNo.FileFormat[] fileFormatArray;
        // The lookup key is the metadata's exact runtime type, so a type not listed in doxt gives
        // false even if it derives from a listed one.
        return target != null && metadata != null && SelneNo.Metadata.ImageMetadata.doxt.TryGetValue(metadata.GetType(), out fileFormatArray) && System.Array.IndexOf<SelneNo.FileFormat>(fileFormatArray, format) >= 0;
    }

    [SingleUse]
    public static SelneNo.Exif.ExifData GetExifData(
        SelneNo.IHasMetadata target)
    {
        return (target as SelneNo.Exif.IHasExifData)?.ExifData;
    }

    [SingleUse]
    public static bool TrySetExifData(SelneNo.IHasMetadata target, SelneNo.Metadata.IImageMetadataFormat metadata)
    {
        SelneNo.Exif.IHasExifData hasExifData = target as SelneNo.Exif.IHasExifData;
        if (hasExifData != null)
        {
            SelneNo.Exif.ExifData exifData = metadata as SelneNo.Exif.ExifData;
            // A null metadata counts as a request to clear, so ExifData is set to null and the
            // method returns true. Metadata of another type leaves the target as it is and returns
            // false.
            if (exifData != null || metadata == null)
            {
                hasExifData.ExifData = exifData;
                return true;
            }
        }
        return false;
    }

    [SingleUse]
    public static SelneNo.Xmp.XmpPacketWrapper GetXmpData(
        SelneNo.IHasMetadata target)
    {
        return (target as SelneNo.Xmp.IHasXmpData)?.XmpData;
    }

    [SingleUse]
    public static bool TrySetXmpData(SelneNo.IHasMetadata target, SelneNo.Metadata.IImageMetadataFormat metadata)
    {
        SelneNo.Xmp.IHasXmpData hasXmpData = target as SelneNo.Xmp.IHasXmpData;
        if (hasXmpData != null)
        {
            SelneNo.Xmp.XmpPacketWrapper xmpPacketWrapper = metadata as SelneNo.Xmp.XmpPacketWrapper;
            // This follows the same rule as TrySetExifData: null clears XmpData, and a non-XMP
            // object returns false.
            if (xmpPacketWrapper != null || metadata == null)
            {
                hasXmpData.XmpData = xmpPacketWrapper;
                return true;
            }
        }
        return false;
    }

    public static void CopyMetadata(
        SelneNo.IHasMetadata source,
        SelneNo.IHasMetadata target)
    {
        // XMP and EXIF are handled independently. Each is assigned only when both source and
        // target implement the matching interface; otherwise that part of the target is left
        // unchanged.
        if (source is SelneNo.Xmp.IHasXmpData hasXmpData && target is SelneNo.Xmp.IHasXmpData hasXmpData1)
            hasXmpData1.XmpData = hasXmpData.XmpData;
        if (!(source is SelneNo.Exif.IHasExifData hasExifData) || !(target is SelneNo.Exif.IHasExifData hasExifData1))
            return;
        hasExifData1.ExifData = hasExifData.ExifData;
    }

    [SingleUse]
    public static bool TryGetOrientation(SelneNo.Exif.IHasExifData source, out SelneNo.Exif.Enums.ExifOrientation orientationValue)
    {
        SelneNo.Exif.ExifData exifData = source == null ? (SelneNo.Exif.ExifData) null : source.ExifData;
        // A null source, missing ExifData or an unset Orientation all yield TopLeft with false.
        SelneNo.Exif.Enums.ExifOrientation? orientation = exifData == null ? new SelneNo.Exif.Enums.ExifOrientation?() : exifData.Orientation;
        orientationValue = orientation.GetValueOrDefault(SelneNo.Exif.Enums.ExifOrientation.TopLeft);
        return orientation.HasValue;
    }

    [SingleUse]
    public static SelneNo.Exif.Enums.ExifOrientation GetOrientation(
        SelneNo.Image image)
    {
        SelneNo.Exif.Enums.ExifOrientation exifOrientation;
        // The bool result is ignored, so an image without orientation data reports TopLeft.
        ImageMetadataHelper.TryGetOrientation(image, out exifOrientation);
        return exifOrientation;
    }

    [SingleUse]
    public static void ResetOrientationImage(SelneNo.Image image)
    {
        ImageMetadataHelper.ResetOrientation(image);
    }

    [SingleUse]
    public static void ResetOrientation(SelneNo.Exif.IHasExifData target)
    {
        // Resetting writes TopLeft and, like SetOrientation, does nothing when there is no
        // ExifData to write to.
        ImageMetadataHelper.SetOrientation(target, SelneNo.Exif.Enums.ExifOrientation.TopLeft);
    }

    [SingleUse]
    public static void SetOrientation(SelneNo.Exif.IHasExifData target, SelneNo.Exif.Enums.ExifOrientation orientation)
    {
        SelneNo.Exif.ExifData exifData = target != null ? target.ExifData : (SelneNo.Exif.ExifData) null;
        if (exifData == null)
            return;
        exifData.Orientation = orientation;
    }

    [SingleUse]
    public static SelneNo.RotateFlipType ToRotateFlipType(SelneNo.Exif.Enums.ExifOrientation orientation)
    {
        // For example, RightTop maps to Rotate90FlipNone and LeftBottom maps to Rotate90FlipXY. A
        // value outside the eight named orientations throws ArgumentOutOfRangeException.
        switch (orientation)
        {
            case SelneNo.Exif.Enums.ExifOrientation.TopLeft:
                return SelneNo.RotateFlipType.RotateNoneFlipNone;
            case SelneNo.Exif.Enums.ExifOrientation.TopRight:
                return SelneNo.RotateFlipType.RotateNoneFlipX;
            case SelneNo.Exif.Enums.ExifOrientation.BottomRight:
                return SelneNo.RotateFlipType.RotateNoneFlipXY;
            case SelneNo.Exif.Enums.ExifOrientation.BottomLeft:
                return SelneNo.RotateFlipType.RotateNoneFlipY;
            case SelneNo.Exif.Enums.ExifOrientation.LeftTop:
                return SelneNo.RotateFlipType.Rotate90FlipX;
            case SelneNo.Exif.Enums.ExifOrientation.RightTop:
                return SelneNo.RotateFlipType.Rotate90FlipNone;
            case SelneNo.Exif.Enums.ExifOrientation.RightBottom:
                return SelneNo.RotateFlipType.Rotate90FlipY;
            case SelneNo.Exif.Enums.ExifOrientation.LeftBottom:
                return SelneNo.RotateFlipType.Rotate90FlipXY;
            default:
                throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522789194), StringTable.GetString(1522789183));
        }
    }
}
