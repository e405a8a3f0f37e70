/*
 * Maps a stored format code byte to a FieldType, and a FieldType to a per-pixel byte count. Both
 * throw for codes or types that their switch does not list.
 */
using System;
using System.Text;

internal static class PixelFormatConverter3
{
    public static FieldType ToPixelFormat(byte version)
    {
        switch (version)
        {
            case 1: return FieldType.Legacy;
            case 2: return FieldType.Legacy2;
            case 3: return FieldType.Version2007;
            case 4: return FieldType.Version2010;
            case 5: return FieldType.Version2013;
            case 6: return FieldType.Version2016;
            case 7: return FieldType.Version2019;
            case 8: return FieldType.Version2020;
            case 11: return FieldType.AF4;
            case 12: return FieldType.AF3;
            case 13: return FieldType.AF2;
            case 14: return FieldType.AF1;
            case 15: return FieldType.AF0;
            case 20: return FieldType.AF5;
            // Codes 0, 9, 10, 16 to 19 and anything above 20 reach this throw. For example, code 3
            // gives Version2007.
            default: throw new Exception(ResourceStrings2.GetString(-923526566));
        }
    }

    /// <summary>
    /// Continuing the example, Version2007 gives 2 bytes. Version2020 and AF4 have no case here, so
    /// they reach the default throw.
    /// </summary>
    public static uint GetBytesPerPixel(FieldType version)
    {
        switch (version)
        {
            case FieldType.Legacy:
            case FieldType.Legacy2:
            case FieldType.AF2:
                return 1;
            case FieldType.Version2007:
            case FieldType.Version2010:
                return 2;
            case FieldType.AF5:
                return 3;
            case FieldType.Version2013:
            case FieldType.Version2016:
            case FieldType.Version2019:
                return 4;
            case FieldType.AF3:
                return 8;
            // AF1 and AF0 throw with their own message, separate from the default one used for
            // unlisted types.
            case FieldType.AF1:
            case FieldType.AF0:
                throw new Exception(ResourceStrings2.GetString(-923526594));
            default:
                throw new Exception(ResourceStrings2.GetString(-923526631));
        }
    }
}
