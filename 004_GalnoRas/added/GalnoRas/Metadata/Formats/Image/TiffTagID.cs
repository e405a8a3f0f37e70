using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Defines the ids of the TIFF tags the library knows: the baseline and EXIF tags, and the GPS
    /// tags (numbered within the GPS directory).
    /// </summary>
    [ComVisible(false)]
    public enum TiffTagID : ushort
    {
        ImageWidth = 256,

        ImageLength = 257,

        ImageDescription = 270,

        Make = 271,

        Model = 272,

        StripOffsets = 273,

        Orientation = 274,

        Software = 305,

        DateTime = 306,

        Artist = 315,

        TileOffsets = 324,

        XmlPacket = 700,

        Copyright = 33432,

        ExposureTime = 33434,

        FNumber = 33437,

        IPTC = 33723,

        ExifIfd = 34665,

        ExposureProgram = 34850,

        SpectralSensitivity = 34852,

        GpsIfd = 34853,

        PhotographicSensitivity = 34855,

        Oecf = 34856,

        SensitivityType = 34864,

        StandardOutputSensitivity = 34865,

        RecommendedExposureIndex = 34866,

        IsoSpeed = 34867,

        IsoSpeedLatitudeYyy = 34868,

        IsoSpeedLatitudeZzz = 34869,

        ExifVersion = 36864,

        DateTimeOriginal = 36867,

        DateTimeDigitized = 36868,

        OffsetTime = 36880,

        OffsetTimeOriginal = 36881,

        OffsetTimeDigitized = 36882,

        ComponentsConfiguration = 37121,

        CompressedBitsPerPixel = 37122,

        ShutterSpeedValue = 37377,

        ApertureValue = 37378,

        BrightnessValue = 37379,

        ExposureBiasValue = 37380,

        MaxApertureValue = 37381,

        SubjectDistance = 37382,

        MeteringMode = 37383,

        LightSource = 37384,

        Flash = 37385,

        FocalLength = 37386,

        SubjectArea = 37396,

        MakerNote = 37500,

        Makernotes = 37500,

        UserComment = 37510,

        SubsecTime = 37520,

        SubsecTimeOriginal = 37521,

        SubsecTimeDigitized = 37522,

        Temperature = 37888,

        Humidity = 37889,

        Pressure = 37890,

        WaterDepth = 37891,

        Acceleration = 37892,

        CameraElevationAngle = 37893,

        FlashpixVersion = 40960,

        ColorSpace = 40961,

        PixelXDimension = 40962,

        PixelYDimension = 40963,

        RelatedSoundFile = 40964,

        InteroperabilityIfd = 40965,

        FlashEnergy = 41483,

        SpatialFrequencyResponse = 41484,

        FocalPlaneXResolution = 41486,

        FocalPlaneYResolution = 41487,

        FocalPlaneResolutionUnit = 41488,

        SubjectLocation = 41492,

        ExposureIndex = 41493,

        SensingMethod = 41495,

        FileSource = 41728,

        SceneType = 41729,

        CfaPattern = 41730,

        CustomRendered = 41985,

        ExposureMode = 41986,

        WhiteBalance = 41987,

        DigitalZoomRatio = 41988,

        FocalLengthIn35MmFilm = 41989,

        SceneCaptureType = 41990,

        GainControl = 41991,

        Contrast = 41992,

        Sharpness = 41994,

        DeviceSettingDescription = 41995,

        ImageUniqueId = 42016,

        CameraOwnerName = 42032,

        BodySerialNumber = 42033,

        LensMake = 42035,

        LensModel = 42036,

        LensSerialNumber = 42037,

        CompositeImage = 42080,

        SourceImageNumberOfCompositeImage = 42081,

        SourceExposureTimesOfCompositeImage = 42082,

        Gamma = 42240,

        GpsVersionID = 0,

        GpsLatitudeRef = 1,

        GpsLatitude = 2,

        GpsLongitudeRef = 3,

        GpsLongitude = 4,

        GpsAltitudeRef = 5,

        GpsAltitude = 6,

        GpsTimeStamp = 7,

        GpsSatellites = 8,

        GpsStatus = 9,

        GpsMeasureMode = 10,

        GpsDop = 11,

        GpsSpeedRef = 12,

        GpsSpeed = 13,

        GpsTrackRef = 14,

        GpsTrack = 15,

        GpsImgDirectionRef = 16,

        GpsImgDirection = 17,

        GpsMapDatum = 18,

        GpsDestLatitudeRef = 19,

        GpsDestLatitude = 20,

        GpsDestLongitudeRef = 21,

        GpsDestLongitude = 22,

        GpsDestBearingRef = 23,

        GpsDestBearing = 24,

        GpsDestDistanceRef = 25,

        GpsDestDistance = 26,

        GpsProcessingMethod = 27,

        GpsAreaInformation = 28,

        GpsDateStamp = 29,

        GpsDifferential = 30
    }
}
