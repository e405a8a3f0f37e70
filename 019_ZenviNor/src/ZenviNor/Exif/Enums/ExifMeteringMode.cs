/*
 * Metering modes 0 to 6 plus Other at 255; values in between are unnamed.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifMeteringMode
    {
        Unknown = 0,

        Average = 1,

        Centerweightedaverage = 2,

        Spot = 3,

        MultiSpot = 4,

        MultiSegment = 5,

        Partial = 6,

        Other = 255
    }
}
