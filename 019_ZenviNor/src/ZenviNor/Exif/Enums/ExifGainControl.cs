/*
 * Gain control codes numbered from zero, None 0 through HighGainDown 4.
 */
namespace ZenviNor.Exif.Enums
{
    public enum ExifGainControl
    {
        None,

        LowGainUp,

        HighGainUp,

        LowGainDown,

        HighGainDown
    }
}
