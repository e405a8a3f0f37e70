using System.Collections.Generic;
using Aspose.PSD.Exif;
using Aspose.PSD.FileFormats.Tiff;

/// <summary>
/// Static tables of expected Exif and TIFF tag types and counts, and of the group each tag belongs
/// to.
/// </summary>
internal sealed class TiffTagRegistry
{
    /// <summary>
    /// Group per tag: 0 is the main image directory, 1 the Exif directory and 2 the GPS directory.
    /// </summary>
    private static readonly Dictionary<ushort, int> tagCategories;

    /// <summary>Mandatory Exif ID's and according count</summary>
    private static readonly Dictionary<ushort, TagRule> tagRules;

    /// <summary>
    /// Each rule holds a TIFF data type code and an expected count.
    /// </summary>
    static TiffTagRegistry()
    {
        Dictionary<ushort, TagRule> a = new Dictionary<ushort, TagRule>();
        // Types follow the TIFF codes: 1 byte, 2 ASCII, 3 short, 4 long, 5 rational, 7 undefined
        // and 10 signed rational.
        a.Add(42240, new TagRule(5, 1));
        a.Add(41996, new TagRule(3, 1));
        a.Add(256, new TagRule(4, 1)); // ImageWidth
        a.Add(257, new TagRule(4, 1)); // ImageHeight
        a.Add(258, new TagRule(3, 3)); // BitePerSample
        a.Add(259, new TagRule(3, 1)); // Compression
        a.Add(262, new TagRule(3, 1)); // PhotometricInterpretation
        a.Add(274, new TagRule(3, 1));
        a.Add(277, new TagRule(3, 1)); // SamplesPerPixel
        a.Add(284, new TagRule(3, 1));
        a.Add(530, new TagRule(3, 2));
        a.Add(531, new TagRule(3, 1));
        a.Add(282, new TagRule(5, 1));
        a.Add(283, new TagRule(5, 1));
        a.Add(296, new TagRule(3, 1));
        // Three tables of 256 entries each, so the count is 768.
        a.Add(301, new TagRule(3, 256 * 3));
        a.Add(318, new TagRule(5, 2));
        a.Add(319, new TagRule(5, 3 * 2));
        a.Add(529, new TagRule(5, 3));
        a.Add(532, new TagRule(5, 3 * 2));
        // Date strings use 20 characters, including the trailing null.
        a.Add(306, new TagRule(2, 20)); // DateTime
        // int.MaxValue is used for variable-length values, which IsValidTag passes with any count.
        a.Add(270, new TagRule(2, int.MaxValue)); // ImageDescription - ASCIISTRING
        a.Add(271, new TagRule(2, int.MaxValue)); // Make - ASCIISTRING
        a.Add(272, new TagRule(2, int.MaxValue)); // Model - ASCIISTRING
        a.Add(305, new TagRule(2, int.MaxValue)); // ASCIISTRING
        a.Add(315, new TagRule(2, int.MaxValue)); // Artist - ASCIISTRING
        a.Add(33432, new TagRule(2, int.MaxValue)); // Copyright - ASCIISTRING
        a.Add(36864, new TagRule(7, 4)); // ExifVersion
        a.Add(40960, new TagRule(7, int.MaxValue)); // FlashpixVersion
        a.Add(40961, new TagRule(3, 1)); // ColorSpace
        a.Add(37121, new TagRule(7, 4)); // ComponentsConfiguration
        a.Add(37122, new TagRule(5, 1)); // CompressedBitsPerPixel
        a.Add(37500, new TagRule(7, int.MaxValue)); // MakerNote - UNDEFINED
        a.Add(37510, new TagRule(2, int.MaxValue)); // UserComment - ASCIISTRING
        a.Add(40964, new TagRule(2, 13)); // RelatedSoundFile - ASCIISTRING
        a.Add(36867, new TagRule(2, 20)); // DateTimeOriginal - ASCIISTRING
        a.Add(36868, new TagRule(2, 20)); // DateTimeDigitized - ASCIISTRING
        a.Add(37520, new TagRule(2, int.MaxValue)); // SubSecTime -ASCIISTRING
        a.Add(37521, new TagRule(2, int.MaxValue)); // SubSecTimeOriginal - ASCIISTRING
        a.Add(37522, new TagRule(2, int.MaxValue)); // SubSecTimeDigitized - ASCIISTRING
        a.Add(37377, new TagRule(10, 1)); // ShutterSpeedValue - SRATIONAL
        a.Add(37378, new TagRule(5, 1)); // ApertureValue - RATIONAL
        a.Add(37379, new TagRule(10, 1)); // BrightnessValue - SRATIONAL
        a.Add(37380, new TagRule(10, 1)); // ExposureBiasValue - SRATIONAL
        a.Add(37381, new TagRule(5, 1)); // MaxApertureValue - RATIONAL
        a.Add(33434, new TagRule(5, 1)); // ExposureTime - RATIONAL
        a.Add(33437, new TagRule(5, 1)); // FNumber - RATIONAL
        a.Add(34850, new TagRule(3, 1)); // ExposureProgram - SHORT
        a.Add(34852, new TagRule(2, int.MaxValue)); // SpectralSensitivity - ASCIISTRING
        a.Add(34855, new TagRule(4, 1)); // PhotographicSensitivity
        a.Add(34856, new TagRule(7, int.MaxValue)); // OECF - UNDEFINED
        a.Add(37382, new TagRule(5, 1));
        a.Add(37383, new TagRule(3, 1)); // MeteringMode - SHORT
        a.Add(37384, new TagRule(3, 1)); // LightSource - SHORT
        a.Add(37385, new TagRule(3, 1)); // Flash - SHORT
        a.Add(37386, new TagRule(5, 1));
        a.Add(37396, new TagRule(3, 4)); // SubjectArea - SHORT
        a.Add(41483, new TagRule(5, 1)); // FlashEnergy - RATIONAL
        a.Add(41484, new TagRule(7, int.MaxValue)); // SpatialFrequencyResponse - UNDEFINED
        a.Add(41486, new TagRule(5, 1)); // FocalPlaneXResolution - RATIONAL
        a.Add(41487, new TagRule(5, 1)); // FocalPlaneYResolution - RATIONAL
        a.Add(41488, new TagRule(3, 1)); // FocalPlaneResolutionUnit - SHORT
        a.Add(41492, new TagRule(3, 2)); // SubjectLocation - SHORT
        a.Add(41493, new TagRule(5, 1)); // ExposureIndex - RATIONAL
        a.Add(41495, new TagRule(3, 1)); // SensingMethod - SHORT
        a.Add(41728, new TagRule(7, 1)); // FileSource - UNDEFINED
        a.Add(41729, new TagRule(7, 1)); // SceneType - UNDEFINED
        a.Add(41730, new TagRule(7, int.MaxValue)); // CFAPattern - UNDEFINED
        a.Add(41985, new TagRule(3, 1)); // CustomRendered - SHORT
        a.Add(41986, new TagRule(3, 1));
        a.Add(41987, new TagRule(3, 1)); // WhiteBalance - SHORT
        a.Add(41988, new TagRule(5, 1)); // DigitalZoomRatio - RATIONAL
        a.Add(41989, new TagRule(3, 1)); // FocalLengthIn35mmFilm - SHORT
        a.Add(41990, new TagRule(3, 1)); // SceneCaptureType - SHORT
        a.Add(41991, new TagRule(3, 1)); // GainControl - SHORT
        a.Add(41992, new TagRule(3, 1)); // Contrast - SHORT
        a.Add(41993, new TagRule(3, 1)); // Saturation - SHORT
        a.Add(41994, new TagRule(3, 1)); // Sharpness - SHORT
        a.Add(42016, new TagRule(2, 33)); // ImageUniqueID - ASCIISTRING
        // GPS ids start at zero and share numbers with no other table entries.
        a.Add(0, new TagRule(1, 4)); // GPSVersionID - BYTE
        a.Add(1, new TagRule(2, 2)); // GPSLatitudeRef - ASCIISTRING
        a.Add(2, new TagRule(5, 3)); // GPSLatitude - RATIONAL
        a.Add(3, new TagRule(2, 2)); // GPSLongitudeRef - ASCIISTRING
        a.Add(4, new TagRule(5, 3)); // GPSLongitude - RATIONAL
        a.Add(5, new TagRule(1, 1)); // GPSAltitudeRef - BYTE
        a.Add(6, new TagRule(5, 1)); // GPSAltitude - RATIONAL
        a.Add(7, new TagRule(5, 3)); // GPSTimeStamp - RATIONAL
        a.Add(8, new TagRule(2, int.MaxValue)); // GPSSatellites - ASCIISTRING
        a.Add(9, new TagRule(2, 2)); // GPSStatus - ASCIISTRING
        a.Add(10, new TagRule(2, 2)); // GPSMeasureMode - ASCIISTRING
        a.Add(11, new TagRule(5, 1)); // GPSDOP - RATIONAL
        a.Add(12, new TagRule(2, 2)); // GPSSpeedRef - ASCIISTRING
        a.Add(13, new TagRule(5, 1)); // GPSSpeed - RATIONAL
        a.Add(14, new TagRule(2, 2)); // GPSTrackRef - ASCIISTRING
        a.Add(15, new TagRule(5, 1)); // GPSTrack - RATIONAL
        a.Add(16, new TagRule(2, 2)); // GPSImgDirectionRef - ASCIISTRING
        a.Add(17, new TagRule(5, 1)); // GPSImgDirection - RATIONAL
        a.Add(18, new TagRule(2, int.MaxValue)); // GPSMapDatum - ASCIISTRING
        a.Add(19, new TagRule(2, 2)); // GPSDestLatitudeRef - ASCIISTRING
        a.Add(20, new TagRule(5, 3)); // GPSDestLatitude - RATIONAL
        a.Add(21, new TagRule(2, 2)); // GPSDestLongitudeRef - ASCIISTRING
        a.Add(22, new TagRule(5, 3)); // GPSDestLongitude - RATIONAL
        // Entries do not need to be in id order, but a repeated id would throw at type load.
        a.Add(24, new TagRule(5, 1)); // GPSDestBearing - RATIONAL
        a.Add(23, new TagRule(2, 2)); // GPSDestBearingRef - ASCIISTRING
        a.Add(26, new TagRule(5, 1)); // GPSDestDistance - RATIONAL
        a.Add(25, new TagRule(2, 2)); // GPSDestDistanceRef - ASCIISTRING
        a.Add(27, new TagRule(7, int.MaxValue)); // GPSProcessingMethod - UNDEFINED
        a.Add(28, new TagRule(7, int.MaxValue)); // GPSAreaInformation - UNDEFINED
        a.Add(30, new TagRule(3, 1)); // GPSDifferential
        a.Add(29, new TagRule(2, 11)); // GPSDateStamp - ASCIISTRING
        a.Add(273, new TagRule(4, int.MaxValue)); // StripOffsets - LONG
        a.Add(513, new TagRule(4, 1)); // JPEGInterchangeFormat - LONG
        a.Add(514, new TagRule(4, 1)); // JPEGInterchangeFormatLength - LONG
        a.Add(34665, new TagRule(4, 1)); // ExifIFDPointer - LONG
        a.Add(34853, new TagRule(4, 1)); // GPSInfoIFDPointer - LONG
        a.Add(278, new TagRule(4, 1)); // RowsPerStrip - LONG
        a.Add(279, new TagRule(4, int.MaxValue)); // StripByteCounts - LONG
        a.Add(40962, new TagRule(4, 1)); // Pixel X Dimension - LONG
        a.Add(40963, new TagRule(4, 1)); // Pixel Y Dimension - LONG
        a.Add(34864, new TagRule(3, 1)); // SensitivityType - SHORT
        a.Add(34865, new TagRule(4, 1)); // StandardOutputSensitivity - LONG
        a.Add(34866, new TagRule(4, 1)); // RecommendedExposureIndex - LONG
        a.Add(34867, new TagRule(4, 1)); // ISOSpeed - LONG
        a.Add(34868, new TagRule(4, 1)); // ISOSpeedLatitudeyyy - LONG
        a.Add(34869, new TagRule(4, 1)); // ISOSpeedLatitudezzz - LONG
        a.Add(41995, new TagRule(7, int.MaxValue)); // DeviceSettingDescription - UNDEFINED
        a.Add(42032, new TagRule(2, int.MaxValue));
        a.Add(42033, new TagRule(2, int.MaxValue));
        a.Add(42035, new TagRule(2, int.MaxValue)); // LensMake - ASCIISTRING
        a.Add(42036, new TagRule(2, int.MaxValue)); // LensModel - ASCIISTRING
        a.Add(42037, new TagRule(2, int.MaxValue)); // LensSerialNumber - ASCIISTRING
        a.Add(42034, new TagRule(5, 4)); // LensSpecification - RATIONAL
        tagRules = a;

        // Every rule key should also appear in this table so a tag's group can be looked up.
        Dictionary<ushort, int> b = new Dictionary<ushort, int>();
        b.Add(256, 0); // ImageWidth
        b.Add(257, 0); //  ImageHeight
        b.Add(258, 0); //  BitePerSample
        b.Add(259, 0); //  Compression
        b.Add(262, 0); // PhotometricInterpretation
        b.Add(274, 0); //  Orientation
        b.Add(277, 0); //  SamplesPerPixel
        b.Add(284, 0);
        b.Add(530, 0);
        b.Add(531, 0);
        b.Add(282, 0);

        b.Add(283, 0);
        b.Add(296, 0);
        b.Add(301, 0);
        b.Add(318, 0);
        b.Add(319, 0);
        b.Add(529, 0);
        b.Add(532, 0);
        b.Add(306, 0); // DateTime
        b.Add(270, 0); // ImageDescription
        b.Add(271, 0); // Make
        b.Add(272, 0); // Model
        b.Add(305, 0);
        b.Add(315, 0);
        b.Add(33432, 0);
        b.Add(34864, 1); // SensitivityType
        b.Add(34865, 1); // StandardOutputSensitivity
        b.Add(42240, 1);
        b.Add(34866, 1); // RecommendedExposureIndex
        b.Add(34867, 1); // ISOSpeed
        b.Add(34868, 1); // ISOSpeedLatitudeyyy
        b.Add(34869, 1); // ISOSpeedLatitudezzz
        b.Add(42032, 1);
        b.Add(42033, 1);
        b.Add(42035, 1); // LensMake
        b.Add(42036, 1); // LensModel
        b.Add(42037, 1); // LensSerialNumber
        b.Add(42034, 1); // LensSpecification
        b.Add(36864, 1); // ExifVersion
        b.Add(40960, 1); // FlashpixVersion
        b.Add(40961, 1); // ColorSpace
        b.Add(40962, 1); // Pixel X Dimension
        b.Add(40963, 1); // Pixel Y Dimension
        b.Add(37121, 1); // ComponentsConfiguration
        b.Add(37122, 1); // CompressedBitsPerPixel
        b.Add(37500, 1); // MakerNote
        b.Add(37510, 1); // UserComment
        b.Add(40964, 1); // RelatedSoundFile
        b.Add(36867, 1); // DateTimeOriginal
        b.Add(36868, 1); // DateTimeDigitized
        b.Add(37520, 1); // SubSecTime
        b.Add(37521, 1); // SubSecTimeOriginal
        b.Add(37522, 1); // SubSecTimeDigitized
        b.Add(33434, 1); // ExposureTime
        b.Add(33437, 1); // FNumber
        b.Add(34850, 1); // ExposureProgram
        b.Add(34852, 1); // SpectralSensitivity
        b.Add(34855, 1); // PhotographicSensitivity
        b.Add(34856, 1); // OECF
        b.Add(37377, 1); // ShutterSpeedValue
        b.Add(37378, 1); // ApertureValue
        b.Add(37379, 1); // BrightnessValue
        b.Add(37380, 1); // ExposureBiasValue
        b.Add(37381, 1); // MaxApertureValue
        b.Add(37382, 1); // SubjectDistance
        b.Add(37383, 1); // MeteringMode
        b.Add(37384, 1); // LightSource
        b.Add(37385, 1); // Flash
        b.Add(37386, 1);
        b.Add(37396, 1); // SubjectArea
        b.Add(41483, 1); // FlashEnergy
        b.Add(41484, 1); // SpatialFrequencyResponse
        b.Add(41486, 1); // FocalPlaneXResolution
        b.Add(41487, 1); // FocalPlaneYResolution
        b.Add(41488, 1); // FocalPlaneResolutionUnit
        b.Add(41492, 1); // SubjectLocation
        b.Add(41493, 1); // ExposureIndex
        b.Add(41495, 1); // SensingMethod
        b.Add(41728, 1); // FileSource
        b.Add(41729, 1); // SceneType
        b.Add(41730, 1); // CFAPattern
        b.Add(41985, 1); // CustomRendered
        b.Add(41986, 1);
        b.Add(41987, 1); // WhiteBalance
        b.Add(41988, 1); // DigitalZoomRatio
        b.Add(41989, 1); // FocalLengthIn35mmFilm
        b.Add(41990, 1); // SceneCaptureType
        b.Add(41991, 1); // GainControl
        b.Add(41992, 1); // Contrast
        b.Add(41993, 1); // Saturation
        b.Add(41994, 1); // Sharpness
        b.Add(41995, 1); // DeviceSettingDescription
        b.Add(41996, 1);
        b.Add(42016, 1); // ImageUniqueID
        b.Add(6, 2); // GPSAltitude
        b.Add(5, 2); // GPSAltitudeRef
        b.Add(28, 2); // GPSAreaInformation
        b.Add(11, 2);
        b.Add(29, 2); // GPSDateStamp
        b.Add(24, 2); // GPSDestBearing
        b.Add(23, 2); // GPSDestBearingRef
        b.Add(26, 2); // GPSDestDistance
        b.Add(25, 2); // GPSDestDistanceRef
        b.Add(20, 2); // GPSDestLatitude
        b.Add(19, 2); // GPSDestLatitudeRef
        b.Add(22, 2); // GPSDestLongitude
        b.Add(21, 2); // GPSDestLongitudeRef
        b.Add(30, 2); // GPSDifferential
        b.Add(17, 2); // GPSImgDirection
        b.Add(16, 2);
        b.Add(2, 2); // GPSLatitude
        b.Add(1, 2); // GPSLatitudeRef
        b.Add(4, 2); // GPSLongitude
        b.Add(3, 2); // GPSLongitudeRef
        b.Add(18, 2); // GPSMapDatum
        b.Add(10, 2);
        b.Add(27, 2); // GPSProcessingMethod
        b.Add(8, 2); // GPSSatellites
        b.Add(13, 2);
        b.Add(12, 2);
        b.Add(9, 2); // GPSStatus
        b.Add(7, 2); // GPSTimeStamp
        b.Add(15, 2);
        b.Add(14, 2);
        b.Add(0, 2); // GPSVersionID
        tagCategories = b;
    }

    public TiffTagRegistry()
    {
    }


    public static Dictionary<ushort, int> GetTagCategories()
    {
        return tagCategories;
    }

    public static Dictionary<ushort, TagRule> GetTagRules()
    {
        return tagRules;
    }

    /// <summary>
    /// checks tif image data type
    /// </summary>
    /// <param name="a">The tif image data type</param>
    /// <returns>True if passed value is referred to valid Exif<br/>
    /// Either if it's mandatory tag with valid data type</returns>
    public static bool IsValidTag(TiffDataType a)
    {
        // Ids not defined in ExifProperties fail at once, even if a rule exists.
        if (!System.Enum.IsDefined(typeof(ExifProperties), a.Id))
            return false;

        // A tag is valid only if it has a value, has a rule and matches the rule's type, and its
        // count matches or the rule count is zero or int.MaxValue.
        return a.Value != null
            && tagRules.ContainsKey(a.Id)
            && tagRules[a.Id].DataType == (ushort)a.TagType
            && (a.Count == tagRules[a.Id].Count || (ulong)tagRules[a.Id].Count == 0L
                || tagRules[a.Id].Count == int.MaxValue);
    }

    /// <summary>
    /// The constructor takes the data type first and the count second, the opposite of the field
    /// order.
    /// </summary>
    internal struct TagRule
    {
        public int Count;
        public int DataType;

        public TagRule(int a, int b)
        {
            this.DataType = a;
            this.Count = b;
        }
    }

}
