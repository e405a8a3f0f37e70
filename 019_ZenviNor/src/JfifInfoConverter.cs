/*
 * Copies density units, version and X and Y density from JFIFData into a new JfifHeader. Null
 * input returns null, and the thumbnail is always set to null.
 */
using ZenviNor.FileFormats.Jpeg;

internal static class JfifInfoConverter
{
    public static JfifHeader FromJfif(JFIFData data)
    {
        if (data == null)
        {
            return null;
        }
        JfifHeader header = new JfifHeader();
        header.SetDensityUnits(data.DensityUnits);
        header.SetThumbnail(null);
        header.SetVersion(data.Version);
        header.SetDensityX(data.XDensity);
        header.SetDensityY(data.YDensity);
        return header;
    }
}
