/// <summary>
/// Eleven color space kinds, from DeviceGray to DeviceN, numbered zero through ten.
/// </summary>
internal enum ColorSpaceKind : int
{
    DeviceGray = 0,
    DeviceRGB = 1,
    DeviceCMYK = 2,
    CalGray = 3,
    CalRGB = 4,
    Lab = 5,
    ICCBased = 6,
    Indexed = 7,
    Pattern = 8,
    Separation = 9,
    DeviceN = 10,
}
