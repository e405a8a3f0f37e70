/*
 * Builds a fixed lookup table of GPS, TIFF and Exif image metadata tag signatures, each keyed by
 * its 16-bit tag ID. The static constructor calls CreateTag once per tag. That call constructs an
 * ImageMetadataSignature, registers it in one shared dictionary and returns it, and the
 * constructor stores the result in a named private field. Named accessors hand out those fields,
 * while FindTag resolves a raw ID to its signature through the same dictionary. A settings value
 * held in a static field is handed to each signature as it is created, so a value stored by
 * SetSignatureSettings reaches only tags created by later CreateTag calls.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;

/// <summary>
/// All state here is static and is built once, the first time any member of the class is touched,
/// because the runtime runs the static constructor before the first access to any static member.
/// Every accessor, FindTag and GetTagsById therefore sees the table fully populated, and never
/// fields still at their unassigned default.
/// </summary>
internal static class ExifTagTable
{
    #region 0x0 GpsSection

    /// <summary>
    /// The GPS group uses IDs 0x0000 through 0x001E with no gaps, 31 tags in all. These fields are
    /// not readonly, but within this class only the static constructor assigns them. Each holds the
    /// same object that the dictionary stores under its ID.
    /// </summary>
    private static ImageMetadataSignature GpsVersionId;
    private static ImageMetadataSignature GpsLatitudeRef;
    private static ImageMetadataSignature GpsLatitude;
    private static ImageMetadataSignature GpsLongitudeRef;
    private static ImageMetadataSignature GpsLongitude;
    private static ImageMetadataSignature GpsAltitudeRef;
    private static ImageMetadataSignature GpsAltitude;
    private static ImageMetadataSignature GpsTimeStamp;
    private static ImageMetadataSignature GpsSatellites;
    private static ImageMetadataSignature GpsStatus;
    private static ImageMetadataSignature GpsMeasureMode;
    private static ImageMetadataSignature GpsDop;
    private static ImageMetadataSignature GpsSpeedRef;
    private static ImageMetadataSignature GpsSpeed;
    private static ImageMetadataSignature GpsTrackRef;
    private static ImageMetadataSignature GpsTrack;
    private static ImageMetadataSignature GpsImgDirectionRef;
    private static ImageMetadataSignature GpsImgDirection;
    private static ImageMetadataSignature GpsMapDatum;
    private static ImageMetadataSignature GpsDestLatitudeRef;
    private static ImageMetadataSignature GpsDestLatitude;
    private static ImageMetadataSignature GpsDestLongitudeRef;
    private static ImageMetadataSignature GpsDestLongitude;
    private static ImageMetadataSignature GpsDestBearingRef;
    private static ImageMetadataSignature GpsDestBearing;
    private static ImageMetadataSignature GpsDestDistanceRef;
    private static ImageMetadataSignature GpsDestDistance;
    private static ImageMetadataSignature GpsProcessingMethod;
    private static ImageMetadataSignature GpsAreaInformation;
    private static ImageMetadataSignature GpsDateStamp;
    private static ImageMetadataSignature GpsDifferential;

    #endregion

    #region 0x100 TiffSection

    /// <summary>
    /// The TIFF group has 30 tags from 0x0100 up to 0x8298, with gaps. For example, 0x0104, 0x0105
    /// and 0x0107 through 0x010D are never registered, so FindTag returns null for them. No TIFF ID
    /// falls inside the GPS range or the Exif range, which the single flat dictionary relies on.
    /// </summary>
    private static ImageMetadataSignature ImageWidth;
    private static ImageMetadataSignature ImageHeight;
    private static ImageMetadataSignature BitsPerSample;
    private static ImageMetadataSignature Compression;
    private static ImageMetadataSignature PhotometricInterpretation;
    private static ImageMetadataSignature ImageDescription;
    private static ImageMetadataSignature Make;
    private static ImageMetadataSignature Model;
    private static ImageMetadataSignature StripOffsets;
    private static ImageMetadataSignature Orientation;
    private static ImageMetadataSignature SamplesPerPixel;
    private static ImageMetadataSignature RowsPerStrip;
    private static ImageMetadataSignature StripByteCounts;
    private static ImageMetadataSignature XResolution;
    private static ImageMetadataSignature YResolution;
    private static ImageMetadataSignature PlanarConfiguration;
    private static ImageMetadataSignature ResolutionUnit;
    private static ImageMetadataSignature TransferFunction;
    private static ImageMetadataSignature Software;
    /// <summary>
    /// Inside this class the simple name DateTime now means this field, because C# looks up members
    /// of the containing type before types brought in by using directives. Code here that needs the
    /// type must write System.DateTime.
    /// </summary>
    private static ImageMetadataSignature DateTime;
    private static ImageMetadataSignature Artist;
    private static ImageMetadataSignature WhitePoint;
    private static ImageMetadataSignature PrimaryChromaticities;
    private static ImageMetadataSignature JpegInterchangeFormat;
    private static ImageMetadataSignature JpegInterchangeFormatLength;
    private static ImageMetadataSignature YCbCrCoefficients;
    private static ImageMetadataSignature YCbCrSubSampling;
    private static ImageMetadataSignature YCbCrPositioning;
    private static ImageMetadataSignature ReferenceBlackWhite;
    private static ImageMetadataSignature Copyright;

    #endregion

    #region 0x8769 ExifIfd

    /// <summary>
    /// The Exif group has 56 tags, and their IDs run upward from 0x829A to 0xA420 in the same order
    /// as these fields. Field names here follow the tag names, while the accessors further down
    /// follow the description wording, as with Oecf and GetOptoelectricConversionFactor.
    /// </summary>
    private static ImageMetadataSignature ExposureTime;
    private static ImageMetadataSignature FNumber;
    private static ImageMetadataSignature ExposureProgram;
    private static ImageMetadataSignature SpectralSensitivity;
    private static ImageMetadataSignature IsoSpeedRatings;
    private static ImageMetadataSignature Oecf;
    private static ImageMetadataSignature ExifVersion;
    private static ImageMetadataSignature DateTimeOriginal;
    private static ImageMetadataSignature DateTimeDigitized;
    private static ImageMetadataSignature ComponentsConfiguration;
    private static ImageMetadataSignature CompressedBitsPerPixel;
    private static ImageMetadataSignature ShutterSpeedValue;
    private static ImageMetadataSignature ApertureValue;
    private static ImageMetadataSignature BrightnessValue;
    private static ImageMetadataSignature ExposureBiasValue;
    private static ImageMetadataSignature MaxApertureValue;
    private static ImageMetadataSignature SubjectDistance;
    private static ImageMetadataSignature MeteringMode;
    private static ImageMetadataSignature LightSource;
    private static ImageMetadataSignature Flash;
    private static ImageMetadataSignature FocalLength;
    private static ImageMetadataSignature SubjectArea;
    private static ImageMetadataSignature MakerNote;
    private static ImageMetadataSignature UserComment;
    private static ImageMetadataSignature SubsecTime;
    private static ImageMetadataSignature SubsecTimeOriginal;
    private static ImageMetadataSignature SubsecTimeDigitized;
    private static ImageMetadataSignature FlashpixVersion;
    private static ImageMetadataSignature ColorSpace;
    private static ImageMetadataSignature PixelXDimension;
    private static ImageMetadataSignature PixelYDimension;
    private static ImageMetadataSignature RelatedSoundFile;
    private static ImageMetadataSignature FlashEnergy;
    private static ImageMetadataSignature SpatialFrequencyResponse;
    private static ImageMetadataSignature FocalPlaneXResolution;
    private static ImageMetadataSignature FocalPlaneYResolution;
    private static ImageMetadataSignature FocalPlaneResolutionUnit;
    private static ImageMetadataSignature SubjectLocation;
    private static ImageMetadataSignature ExposureIndex;
    private static ImageMetadataSignature SensingMethod;
    private static ImageMetadataSignature FileSource;
    private static ImageMetadataSignature SceneType;
    private static ImageMetadataSignature CfaPattern;
    private static ImageMetadataSignature CustomRendered;
    private static ImageMetadataSignature ExposureMode;
    private static ImageMetadataSignature WhiteBalance;
    private static ImageMetadataSignature DigitalZoomRatio;
    private static ImageMetadataSignature FocalLengthIn35MmFilm;
    private static ImageMetadataSignature SceneCaptureType;
    private static ImageMetadataSignature GainControl;
    private static ImageMetadataSignature Contrast;
    private static ImageMetadataSignature Saturation;
    private static ImageMetadataSignature Sharpness;
    private static ImageMetadataSignature DeviceSettingDescription;
    private static ImageMetadataSignature SubjectDistanceRange;
    private static ImageMetadataSignature ImageUniqueId;

    #endregion

    /// <summary>
    /// This field has no initializer, so it holds its type's default value until
    /// SetSignatureSettings assigns it. CreateTag reads it afresh on every call, so each signature
    /// gets whatever value is stored at the moment that signature is created.
    /// </summary>
    private static SignatureSettings settings;

    /// <summary>
    /// One flat map serves all three groups, keyed only by tag ID. That works only because the
    /// groups' ID ranges do not overlap, and CreateTag's Add throws ArgumentException on a repeated
    /// ID. The field initializer runs before the static constructor body, so the dictionary already
    /// exists when the first CreateTag call uses it.
    /// </summary>
    private static Dictionary<ushort, ImageMetadataSignature> _keyToTagDict = new Dictionary<ushort, ImageMetadataSignature>();

    /// <summary>
    /// This runs once, before any other static member can be used. SetSignatureSettings therefore
    /// cannot have run yet, and every tag registered below receives the settings field's default
    /// value. If anything here throws, such as a duplicate ID in Add, the runtime reports
    /// TypeInitializationException, and every later use of the class fails the same way.
    /// </summary>
    static ExifTagTable()
    {
        _keyToTagDict.Clear();

        #region 0x0 GpsSection

        // Each call passes the ID twice: as a number, and as the text "0x" followed by four
        // uppercase hex digits. Nothing checks that the two agree, so an edited or added line must
        // keep them in step by hand. The returned instance is the one now in the dictionary, so
        // the field and FindTag(0x0000) refer to the same object.
        GpsVersionId = CreateTag(0x0000, "0x0000", "GPS tag version");
        GpsLatitudeRef = CreateTag(0x0001, "0x0001", "North or South Latitude");
        GpsLatitude = CreateTag(0x0002, "0x0002", "Latitude");
        GpsLongitudeRef = CreateTag(0x0003, "0x0003", "East or West Longitude");
        GpsLongitude = CreateTag(0x0004, "0x0004", "Longitude");
        GpsAltitudeRef = CreateTag(0x0005, "0x0005", "Altitude reference");
        GpsAltitude = CreateTag(0x0006, "0x0006", "Altitude");
        GpsTimeStamp = CreateTag(0x0007, "0x0007", "GPS time (atomic clock)");
        GpsSatellites = CreateTag(0x0008, "0x0008", "GPS satellites used for measurement");
        GpsStatus = CreateTag(0x0009, "0x0009", "GPS receiver status");
        GpsMeasureMode = CreateTag(0x000A, "0x000A", "GPS measurement mode");
        GpsDop = CreateTag(0x000B, "0x000B", "Measurement precision");
        GpsSpeedRef = CreateTag(0x000C, "0x000C", "Speed unit");
        GpsSpeed = CreateTag(0x000D, "0x000D", "Speed of GPS receiver");
        GpsTrackRef = CreateTag(0x000E, "0x000E", "Reference for direction of movement");
        GpsTrack = CreateTag(0x000F, "0x000F", "Direction of movement");
        GpsImgDirectionRef = CreateTag(0x0010, "0x0010", "Reference for direction of image");
        GpsImgDirection = CreateTag(0x0011, "0x0011", "Direction of image");
        GpsMapDatum = CreateTag(0x0012, "0x0012", "Geodetic survey data used");
        GpsDestLatitudeRef = CreateTag(0x0013, "0x0013", "Reference for latitude of destination");
        GpsDestLatitude = CreateTag(0x0014, "0x0014", "Latitude of destination");
        GpsDestLongitudeRef = CreateTag(0x0015, "0x0015", "Reference for longitude of destination");
        GpsDestLongitude = CreateTag(0x0016, "0x0016", "Longitude of destination");
        GpsDestBearingRef = CreateTag(0x0017, "0x0017", "Reference for bearing of destination");
        GpsDestBearing = CreateTag(0x0018, "0x0018", "Bearing of destination");
        GpsDestDistanceRef = CreateTag(0x0019, "0x0019", "Reference for distance to destination");
        GpsDestDistance = CreateTag(0x001A, "0x001A", "Distance to destination");
        GpsProcessingMethod = CreateTag(0x001B, "0x001B", "Name of GPS processing method");
        GpsAreaInformation = CreateTag(0x001C, "0x001C", "Name of GPS area");
        GpsDateStamp = CreateTag(0x001D, "0x001D", "GPS date");
        GpsDifferential = CreateTag(0x001E, "0x001E", "GPS differential correction");

        #endregion

        #region 0x100 TiffSection

        // The TIFF registrations start at 0x0100, well above the last GPS ID 0x001E, so none
        // collides with a GPS key. A collision would surface as an exception from this constructor
        // rather than a silent overwrite.
        ImageWidth = CreateTag(0x0100, "0x0100", "Image width");
        ImageHeight = CreateTag(0x0101, "0x0101", "Image height");
        BitsPerSample = CreateTag(0x0102, "0x0102", "Number of bits per component");
        Compression = CreateTag(0x0103, "0x0103", "Compression scheme");
        PhotometricInterpretation = CreateTag(0x0106, "0x0106", "Pixel composition");
        ImageDescription = CreateTag(0x010E, "0x010E", "Image title");
        Make = CreateTag(0x010F, "0x010F", "Image input equipment manufacturer");
        Model = CreateTag(0x0110, "0x0110", "Image input equipment model");
        StripOffsets = CreateTag(0x0111, "0x0111", "Image data location");
        Orientation = CreateTag(0x0112, "0x0112", "Orientation of image");
        SamplesPerPixel = CreateTag(0x0115, "0x0115", "Number of components");
        RowsPerStrip = CreateTag(0x0116, "0x0116", "Number of rows per strip");
        StripByteCounts = CreateTag(0x0117, "0x0117", "Bytes per compressed strip");
        XResolution = CreateTag(0x011A, "0x011A", "Image resolution in width direction");
        YResolution = CreateTag(0x011B, "0x011B", "Image resolution in height direction");
        PlanarConfiguration = CreateTag(0x011C, "0x011C", "Image data arrangement");
        ResolutionUnit = CreateTag(0x0128, "0x0128", "Unit of X and Y resolution");
        TransferFunction = CreateTag(0x012D, "0x012D", "Transfer function");
        Software = CreateTag(0x0131, "0x0131", "Software used");
        // The DateTime being assigned is the static field declared above, not System.DateTime; the
        // field takes precedence under C# name lookup.
        DateTime = CreateTag(0x0132, "0x0132", "File change date and time");
        Artist = CreateTag(0x013B, "0x013B", "Person who created the image");
        WhitePoint = CreateTag(0x013E, "0x013E", "White point chromaticity");
        PrimaryChromaticities = CreateTag(0x013F, "0x013F", "Chromaticities of primaries");
        JpegInterchangeFormat = CreateTag(0x0201, "0x0201", "Offset to JPEG SOI");
        JpegInterchangeFormatLength = CreateTag(0x0202, "0x0202", "Bytes of JPEG data");
        YCbCrCoefficients = CreateTag(0x0211, "0x0211", "Color space transformation matrix coefficients");
        YCbCrSubSampling = CreateTag(0x0212, "0x0212", "Subsampling ratio of Y to C");
        YCbCrPositioning = CreateTag(0x0213, "0x0213", "Y and C positioning");
        ReferenceBlackWhite = CreateTag(0x0214, "0x0214", "Pair of black and white reference values");
        Copyright = CreateTag(0x8298, "0x8298", "Copyright holder");

        #endregion

        #region 0x8769 ExifIfd

        // The Exif registrations follow, 56 calls whose IDs rise steadily to 0xA420. Inserting a
        // new tag anywhere in this block only needs a fresh ID, because lookups depend on the key
        // and not on call order.
        ExposureTime = CreateTag(0x829A, "0x829A", "Exposure time");
        FNumber = CreateTag(0x829D, "0x829D", "F number");
        ExposureProgram = CreateTag(0x8822, "0x8822", "Exposure program");
        SpectralSensitivity = CreateTag(0x8824, "0x8824", "Spectral sensitivity");
        IsoSpeedRatings = CreateTag(0x8827, "0x8827", "ISO speed rating");
        Oecf = CreateTag(0x8828, "0x8828", "Optoelectric conversion factor");
        ExifVersion = CreateTag(0x9000, "0x9000", "Exif version");
        DateTimeOriginal = CreateTag(0x9003, "0x9003", "Date and time of original data generation");
        DateTimeDigitized = CreateTag(0x9004, "0x9004", "Date and time of digital data generation");
        ComponentsConfiguration = CreateTag(0x9101, "0x9101", "Meaning of each component");
        CompressedBitsPerPixel = CreateTag(0x9102, "0x9102", "Image compression mode");
        ShutterSpeedValue = CreateTag(0x9201, "0x9201", "Shutter speed");
        ApertureValue = CreateTag(0x9202, "0x9202", "Aperture");
        BrightnessValue = CreateTag(0x9203, "0x9203", "Brightness");
        ExposureBiasValue = CreateTag(0x9204, "0x9204", "Exposure bias");
        MaxApertureValue = CreateTag(0x9205, "0x9205", "Maximum lens aperture");
        SubjectDistance = CreateTag(0x9206, "0x9206", "Subject distance");
        MeteringMode = CreateTag(0x9207, "0x9207", "Metering mode");
        LightSource = CreateTag(0x9208, "0x9208", "Light source");
        Flash = CreateTag(0x9209, "0x9209", "Flash");
        FocalLength = CreateTag(0x920A, "0x920A", "Lens focal length");
        SubjectArea = CreateTag(0x9214, "0x9214", "Subject area");
        MakerNote = CreateTag(0x927C, "0x927C", "Manufacturer notes");
        UserComment = CreateTag(0x9286, "0x9286", "User comments");
        SubsecTime = CreateTag(0x9290, "0x9290", "DateTime subseconds");
        SubsecTimeOriginal = CreateTag(0x9291, "0x9291", "DateTimeOriginal subseconds");
        SubsecTimeDigitized = CreateTag(0x9292, "0x9292", "DateTimeDigitized subseconds");
        FlashpixVersion = CreateTag(0xA000, "0xA000", "Supported Flashpix version");
        ColorSpace = CreateTag(0xA001, "0xA001", "Color space information");
        PixelXDimension = CreateTag(0xA002, "0xA002", "Valid image width");
        PixelYDimension = CreateTag(0xA003, "0xA003", "Valid image height");
        RelatedSoundFile = CreateTag(0xA004, "0xA004", "Related audio file");
        FlashEnergy = CreateTag(0xA20B, "0xA20B", "Flash energy");
        SpatialFrequencyResponse = CreateTag(0xA20C, "0xA20C", "Spatial frequency response");
        FocalPlaneXResolution = CreateTag(0xA20E, "0xA20E", "Focal plane X resolution");
        FocalPlaneYResolution = CreateTag(0xA20F, "0xA20F", "Focal plane Y resolution");
        FocalPlaneResolutionUnit = CreateTag(0xA210, "0xA210", "Focal plane resolution unit");
        SubjectLocation = CreateTag(0xA214, "0xA214", "Subject location");
        ExposureIndex = CreateTag(0xA215, "0xA215", "Exposure index");
        SensingMethod = CreateTag(0xA217, "0xA217", "Sensing method");
        FileSource = CreateTag(0xA300, "0xA300", "File source");
        SceneType = CreateTag(0xA301, "0xA301", "Scene type");
        CfaPattern = CreateTag(0xA302, "0xA302", "CFA pattern");
        CustomRendered = CreateTag(0xA401, "0xA401", "Custom image processing");
        ExposureMode = CreateTag(0xA402, "0xA402", "Exposure mode");
        WhiteBalance = CreateTag(0xA403, "0xA403", "White balance");
        DigitalZoomRatio = CreateTag(0xA404, "0xA404", "Digital zoom ratio");
        FocalLengthIn35MmFilm = CreateTag(0xA405, "0xA405", "Focal length in 35 mm film");
        SceneCaptureType = CreateTag(0xA406, "0xA406", "Scene capture type");
        GainControl = CreateTag(0xA407, "0xA407", "Gain control");
        Contrast = CreateTag(0xA408, "0xA408", "Contrast");
        Saturation = CreateTag(0xA409, "0xA409", "Saturation");
        Sharpness = CreateTag(0xA40A, "0xA40A", "Sharpness");
        DeviceSettingDescription = CreateTag(0xA40B, "0xA40B", "Device settings description");
        SubjectDistanceRange = CreateTag(0xA40C, "0xA40C", "Subject distance range");
        ImageUniqueId = CreateTag(0xA420, "0xA420", "Unique image ID");

        #endregion
    }

    #region GPS tag accessors

    /// <summary>
    /// Each accessor returns the field the static constructor assigned. Calling any accessor first
    /// triggers that constructor, so the result is always the built signature. Accessor names
    /// follow the descriptions rather than the fields, for example GetGpsMeasurePrecision returns
    /// GpsDop (0x000B) and GetGpsAreaName returns GpsAreaInformation (0x001C).
    /// </summary>
    internal static ImageMetadataSignature GetGpsTagVersion() => GpsVersionId;
    internal static ImageMetadataSignature GetGpsLatitudeRef() => GpsLatitudeRef;
    internal static ImageMetadataSignature GetGpsLatitude() => GpsLatitude;
    internal static ImageMetadataSignature GetGpsLongitudeRef() => GpsLongitudeRef;
    internal static ImageMetadataSignature GetGpsLongitude() => GpsLongitude;
    internal static ImageMetadataSignature GetGpsAltitudeRef() => GpsAltitudeRef;
    internal static ImageMetadataSignature GetGpsAltitude() => GpsAltitude;
    internal static ImageMetadataSignature GetGpsTime() => GpsTimeStamp;
    internal static ImageMetadataSignature GetGpsSatellites() => GpsSatellites;
    internal static ImageMetadataSignature GetGpsReceiverStatus() => GpsStatus;
    internal static ImageMetadataSignature GetGpsMeasureMode() => GpsMeasureMode;
    internal static ImageMetadataSignature GetGpsMeasurePrecision() => GpsDop;
    internal static ImageMetadataSignature GetSpeedUnit() => GpsSpeedRef;
    internal static ImageMetadataSignature GetGpsSpeed() => GpsSpeed;
    internal static ImageMetadataSignature GetGpsMovementDirectionRef() => GpsTrackRef;
    internal static ImageMetadataSignature GetGpsMovementDirection() => GpsTrack;
    internal static ImageMetadataSignature GetImageDirectionRef() => GpsImgDirectionRef;
    internal static ImageMetadataSignature GetImageDirection() => GpsImgDirection;
    internal static ImageMetadataSignature GetGpsGeodeticSurveyData() => GpsMapDatum;
    internal static ImageMetadataSignature GetGpsDestLatitudeRef() => GpsDestLatitudeRef;
    internal static ImageMetadataSignature GetGpsDestLatitude() => GpsDestLatitude;
    internal static ImageMetadataSignature GetGpsDestLongitudeRef() => GpsDestLongitudeRef;
    internal static ImageMetadataSignature GetGpsDestLongitude() => GpsDestLongitude;
    internal static ImageMetadataSignature GetGpsDestBearingRef() => GpsDestBearingRef;
    internal static ImageMetadataSignature GetGpsDestBearing() => GpsDestBearing;
    internal static ImageMetadataSignature GetGpsDestDistanceRef() => GpsDestDistanceRef;
    internal static ImageMetadataSignature GetGpsDestDistance() => GpsDestDistance;
    internal static ImageMetadataSignature GetGpsProcessingMethod() => GpsProcessingMethod;
    internal static ImageMetadataSignature GetGpsAreaName() => GpsAreaInformation;
    internal static ImageMetadataSignature GetGpsDate() => GpsDateStamp;
    internal static ImageMetadataSignature GetGpsDifferentialCorrection() => GpsDifferential;

    #endregion

    #region TIFF tag accessors

    /// <summary>
    /// The TIFF accessors follow the same pattern. Names again track the descriptions, so
    /// GetFileChangeDateTime returns the DateTime field for 0x0132, and GetJpegSoiOffset returns
    /// JpegInterchangeFormat for 0x0201.
    /// </summary>
    internal static ImageMetadataSignature GetImageWidth() => ImageWidth;
    internal static ImageMetadataSignature GetImageHeight() => ImageHeight;
    internal static ImageMetadataSignature GetBitsPerComponent() => BitsPerSample;
    internal static ImageMetadataSignature GetCompressionScheme() => Compression;
    internal static ImageMetadataSignature GetPixelComposition() => PhotometricInterpretation;
    internal static ImageMetadataSignature GetImageTitle() => ImageDescription;
    internal static ImageMetadataSignature GetInputEquipmentManufacturer() => Make;
    internal static ImageMetadataSignature GetInputEquipmentModel() => Model;
    internal static ImageMetadataSignature GetImageDataLocation() => StripOffsets;
    internal static ImageMetadataSignature GetImageOrientation() => Orientation;
    internal static ImageMetadataSignature GetComponentCount() => SamplesPerPixel;
    internal static ImageMetadataSignature GetRowsPerStrip() => RowsPerStrip;
    internal static ImageMetadataSignature GetBytesPerCompressedStrip() => StripByteCounts;
    internal static ImageMetadataSignature GetResolutionWidthDirection() => XResolution;
    internal static ImageMetadataSignature GetResolutionHeightDirection() => YResolution;
    internal static ImageMetadataSignature GetImageDataArrangement() => PlanarConfiguration;
    internal static ImageMetadataSignature GetResolutionUnit() => ResolutionUnit;
    internal static ImageMetadataSignature GetTransferFunction() => TransferFunction;
    internal static ImageMetadataSignature GetSoftwareUsed() => Software;
    internal static ImageMetadataSignature GetFileChangeDateTime() => DateTime;
    internal static ImageMetadataSignature GetImageCreator() => Artist;
    internal static ImageMetadataSignature GetWhitePointChromaticity() => WhitePoint;
    internal static ImageMetadataSignature GetPrimaryChromaticities() => PrimaryChromaticities;
    internal static ImageMetadataSignature GetJpegSoiOffset() => JpegInterchangeFormat;
    internal static ImageMetadataSignature GetJpegDataBytes() => JpegInterchangeFormatLength;
    internal static ImageMetadataSignature GetColorSpaceMatrixCoefficients() => YCbCrCoefficients;
    internal static ImageMetadataSignature GetYToCSubsamplingRatio() => YCbCrSubSampling;
    internal static ImageMetadataSignature GetYCbCrPositioning() => YCbCrPositioning;
    internal static ImageMetadataSignature GetReferenceBlackWhite() => ReferenceBlackWhite;
    internal static ImageMetadataSignature GetCopyrightHolder() => Copyright;

    #endregion

    #region Exif tag accessors

    /// <summary>
    /// For the Exif accessors, match a getter to a tag ID through the field it returns, not the
    /// getter name. For example, GetCompressionMode returns CompressedBitsPerPixel (0x9102), and
    /// GetFocalLength35mm returns FocalLengthIn35MmFilm (0xA405).
    /// </summary>
    internal static ImageMetadataSignature GetExposureTime() => ExposureTime;
    internal static ImageMetadataSignature GetFNumber() => FNumber;
    internal static ImageMetadataSignature GetExposureProgram() => ExposureProgram;
    internal static ImageMetadataSignature GetSpectralSensitivity() => SpectralSensitivity;
    internal static ImageMetadataSignature GetIsoSpeedRating() => IsoSpeedRatings;
    internal static ImageMetadataSignature GetOptoelectricConversionFactor() => Oecf;
    internal static ImageMetadataSignature GetExifVersion() => ExifVersion;
    internal static ImageMetadataSignature GetOriginalDateTime() => DateTimeOriginal;
    internal static ImageMetadataSignature GetDigitizedDateTime() => DateTimeDigitized;
    internal static ImageMetadataSignature GetComponentsMeaning() => ComponentsConfiguration;
    internal static ImageMetadataSignature GetCompressionMode() => CompressedBitsPerPixel;
    internal static ImageMetadataSignature GetShutterSpeed() => ShutterSpeedValue;
    internal static ImageMetadataSignature GetAperture() => ApertureValue;
    internal static ImageMetadataSignature GetBrightness() => BrightnessValue;
    internal static ImageMetadataSignature GetExposureBias() => ExposureBiasValue;
    internal static ImageMetadataSignature GetMaxLensAperture() => MaxApertureValue;
    internal static ImageMetadataSignature GetSubjectDistance() => SubjectDistance;
    internal static ImageMetadataSignature GetMeteringMode() => MeteringMode;
    internal static ImageMetadataSignature GetLightSource() => LightSource;
    internal static ImageMetadataSignature GetFlash() => Flash;
    internal static ImageMetadataSignature GetFocalLength() => FocalLength;
    internal static ImageMetadataSignature GetSubjectArea() => SubjectArea;
    internal static ImageMetadataSignature GetMakerNote() => MakerNote;
    internal static ImageMetadataSignature GetUserComment() => UserComment;
    internal static ImageMetadataSignature GetDateTimeSubseconds() => SubsecTime;
    internal static ImageMetadataSignature GetDateTimeOriginalSubseconds() => SubsecTimeOriginal;
    internal static ImageMetadataSignature GetDateTimeDigitizedSubseconds() => SubsecTimeDigitized;
    internal static ImageMetadataSignature GetFlashpixVersion() => FlashpixVersion;
    internal static ImageMetadataSignature GetColorSpaceInfo() => ColorSpace;
    internal static ImageMetadataSignature GetValidImageWidth() => PixelXDimension;
    internal static ImageMetadataSignature GetValidImageHeight() => PixelYDimension;
    internal static ImageMetadataSignature GetRelatedAudioFile() => RelatedSoundFile;
    internal static ImageMetadataSignature GetFlashEnergy() => FlashEnergy;
    internal static ImageMetadataSignature GetSpatialFrequencyResponse() => SpatialFrequencyResponse;
    internal static ImageMetadataSignature GetFocalPlaneXResolution() => FocalPlaneXResolution;
    internal static ImageMetadataSignature GetFocalPlaneYResolution() => FocalPlaneYResolution;
    internal static ImageMetadataSignature GetFocalPlaneResolutionUnit() => FocalPlaneResolutionUnit;
    internal static ImageMetadataSignature GetSubjectLocation() => SubjectLocation;
    internal static ImageMetadataSignature GetExposureIndex() => ExposureIndex;
    internal static ImageMetadataSignature GetSensingMethod() => SensingMethod;
    internal static ImageMetadataSignature GetFileSource() => FileSource;
    internal static ImageMetadataSignature GetSceneType() => SceneType;
    internal static ImageMetadataSignature GetCfaPattern() => CfaPattern;
    internal static ImageMetadataSignature GetCustomRendered() => CustomRendered;
    internal static ImageMetadataSignature GetExposureMode() => ExposureMode;
    internal static ImageMetadataSignature GetWhiteBalance() => WhiteBalance;
    internal static ImageMetadataSignature GetDigitalZoomRatio() => DigitalZoomRatio;
    internal static ImageMetadataSignature GetFocalLength35mm() => FocalLengthIn35MmFilm;
    internal static ImageMetadataSignature GetSceneCaptureType() => SceneCaptureType;
    internal static ImageMetadataSignature GetGainControl() => GainControl;
    internal static ImageMetadataSignature GetContrast() => Contrast;
    internal static ImageMetadataSignature GetSaturation() => Saturation;
    internal static ImageMetadataSignature GetSharpness() => Sharpness;
    internal static ImageMetadataSignature GetDeviceSettingDescription() => DeviceSettingDescription;
    internal static ImageMetadataSignature GetSubjectDistanceRange() => SubjectDistanceRange;
    internal static ImageMetadataSignature GetUniqueImageId() => ImageUniqueId;

    #endregion

    /// <summary>
    /// Returns the value last stored by SetSignatureSettings, or the field's default if it was
    /// never called. CreateTag reads the settings through this method each time it builds a
    /// signature.
    /// </summary>
    internal static SignatureSettings GetSignatureSettings() => settings;

    /// <summary>
    /// Replacing the value affects only later CreateTag calls. Signatures that already exist,
    /// including all 117 from the static constructor, keep the value they were built with. For
    /// example, after this call a new CreateTag for an unused ID gets the new value, while
    /// FindTag(0x0112) still returns the Orientation signature built with the default.
    /// </summary>
    internal static void SetSignatureSettings(SignatureSettings value) => settings = value;

    /// <summary>
    /// Returns the live dictionary itself, not a copy. Any Add, Remove or Clear a caller performs
    /// changes what FindTag finds and what IDs CreateTag will reject as duplicates.
    /// </summary>
    internal static Dictionary<ushort, ImageMetadataSignature> GetTagsById() => _keyToTagDict;

    /// <summary>
    /// Builds a signature with the current settings, registers it under tagId and returns the same
    /// instance, so the caller can keep it in a field. hexString and tagName are passed on as
    /// given, and nothing here checks hexString against tagId. Because the method is internal, code
    /// outside this class can also register tags this way after start-up, subject to the same
    /// duplicate rule.
    /// </summary>
    internal static ImageMetadataSignature CreateTag(ushort tagId, String hexString, String tagName)
    {
        ImageMetadataSignature tag = new ImageMetadataSignature(tagId, hexString, tagName, GetSignatureSettings());

        // Add is used rather than the indexer, so a repeated tagId throws ArgumentException
        // instead of silently replacing the earlier signature. On a throw the new signature is
        // neither registered nor returned.
        GetTagsById().Add(tagId, tag);

        return tag;
    }

    /// <summary>
    /// Gets <see cref="ImageMetadataSignature" /> by TagID from dictionary
    /// </summary>
    /// <param name="tagId">TagId</param> 
    /// <returns><see cref="ImageMetadataSignature" /> or null when the tag is unknown</returns>
    internal static ImageMetadataSignature FindTag(ushort tagId)
    {
        // The result stays null for any ID that was never registered. For example, 0x0104 lies in
        // the gap between Compression (0x0103) and PhotometricInterpretation (0x0106), so
        // FindTag(0x0104) returns null. ID 0 is a real key for GpsVersionId, so callers must test
        // for null, not for zero.
        ImageMetadataSignature tag = null;
        // The ContainsKey check is what stops the indexer below from throwing KeyNotFoundException
        // for an unknown ID. The indexer then performs a second lookup for the same key and finds
        // it.
        if (GetTagsById().ContainsKey(tagId))
        {
            tag = GetTagsById()[tagId];
        }
        // The returned signature is the shared instance held in the dictionary and in the matching
        // field, so every caller asking for the same ID receives the same object.
        return tag;
    }
}
