/*
 * Flash states where Noflash and Fired take 0 and 1 implicitly and the rest have explicit,
 * non-contiguous values.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifFlash
    {
        Noflash,

        Fired,

        /// <summary>
        /// Gaps start here: 2 to 4 have no member, so casting those integers gives unnamed values.
        /// </summary>
        FiredReturnLightNotDetected = 5,

        FiredReturnLightDetected = 7,

        YesCompulsory = 9,

        YesCompulsoryReturnLightNotDetected = 13,

        YesCompulsoryReturnLightDetected = 15,

        NoCompulsory = 16,

        NoDidNotFireReturnLightNotDetected = 20,

        NoAuto = 24,

        YesAuto = 25,

        YesAutoReturnLightNotDetected = 29,

        YesAutoReturnLightDetected = 31,

        NoFlashFunction = 32
    }
}
