/*
 * Counts the entries of a TIFF data type array that are non-null, not TiffUnknownType, and valid;
 * a null array gives 0.
 */
using ZenviNor.FileFormats.Tiff;
using ZenviNor.FileFormats.Tiff.TiffTagTypes;

internal sealed class TiffValidTypeCounter
{
    public static int CountValidTypes(TiffDataType[] types)
    {
        int count = 0;
        if (types != null)
        {
            TiffDataType[] array = types;
            foreach (TiffDataType tiffDataType in array)
            {
                // The null test comes first, so IsValid is never read on a null entry.
                if (tiffDataType != null && !(tiffDataType is TiffUnknownType) && tiffDataType.IsValid)
                {
                    count++;
                }
            }
        }

        return count;
    }
}
