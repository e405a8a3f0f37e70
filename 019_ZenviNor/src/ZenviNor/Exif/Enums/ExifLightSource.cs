/*
 * Light source codes with explicit values that skip numbers, so casting an unlisted integer yields
 * a value no member names.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifLightSource
    {
        Unknown = 0,

        Daylight = 1,

        Fluorescent = 2,

        Tungsten = 3,

        Flash = 4,

        /// <summary>
        /// Jumps from 4 to 9, so 5 to 8 are unnamed.
        /// </summary>
        Fineweather = 9,

        Cloudyweather = 10,

        Shade = 11,

        DaylightFluorescent = 12,

        DayWhiteFluorescent = 13,

        CoolWhiteFluorescent = 14,

        WhiteFluorescent = 15,

        /// <summary>
        /// 16 is skipped between WhiteFluorescent and StandardlightA.
        /// </summary>
        StandardlightA = 17,

        StandardlightB = 18,

        StandardlightC = 19,

        D55 = 20,

        D65 = 21,

        D75 = 22,

        D50 = 23,

        ISOstudiotungsten = 24,

        Otherlightsource = 255
    }
}
