/*
 * Result codes where NoError is zero and each nonzero member names one specific mismatch or
 * missing or invalid setting, so a zero test separates success from failure.
 */
#nullable enable
#pragma warning disable AVD104, CS0618, CS0628, CS1058, CS1591, CS1701, CS1702, CS8021, CS8980, CS8625

internal enum ErrorCode : int
{
    NoError = 0,
    NoColorMap = 1,
    ColorMapLengthInvalid = 2,
    CompressionSppMismatch = 3,
    PhotometricCompressionMismatch = 4,
    PhotometricSppMismatch = 5,
    NotSupportedAlphaStorage = 6,
    PhotometricBitsPerSampleMismatch = 7,
    Baseline6OptionsMismatch = 8
}
