/*
 * Maps each of three ColorMode values to its own StringTable text. Any other value throws
 * ArgumentOutOfRangeException.
 */
using System;

internal static class ModeNameMapper
{
    /// <summary>
    /// Convert enum value to string.
    /// </summary>
    public static string ToName(ColorMode val)
    {
        switch (val)
        {
            case ColorMode.lwzg: return StringTable.cgza(1247080872);
            case ColorMode.lwzh: return StringTable.cgza(1247142272);
            case ColorMode.lwzi: return StringTable.cgza(1247023582);
            default:
                throw new ArgumentOutOfRangeException(StringTable.cgza(1247142257));
        }
    }
}
