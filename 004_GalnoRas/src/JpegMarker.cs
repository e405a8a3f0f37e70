/// <summary>
/// Byte-sized codes of JPEG segment markers; App0 through App15 run consecutively from 224 to 239.
/// </summary>
internal enum JpegMarker : byte
{
    Soi = 216,
    Eoi = 217,
    Sos = 218,
    App0 = 224,
    App1 = 225,
    App2 = 226,
    App3 = 227,
    App4 = 228,
    App5 = 229,
    App6 = 230,
    App7 = 231,
    App8 = 232,
    App9 = 233,
    App10 = 234,
    App11 = 235,
    App12 = 236,
    App13 = 237,
    App14 = 238,
    App15 = 239,
    Com = 254
}
