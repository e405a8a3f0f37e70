/*
 * A single shared instance checks the states reported by XmlNameMapper and LicenseMeter, and
 * passes stream lengths and call counts on to LicenseMeter.
 */
using System.IO;

internal sealed class SizeCalculator2
{
    private static readonly SizeCalculator2 Instance = new SizeCalculator2();

    internal static SizeCalculator2 GetInstance()
    {
        return Instance;
    }

    internal bool IsDefault(object image)
    {
        if (image == null)
        {
            // A null image counts as default only when both reported states are zero.
            return (int)XmlNameMapper.GetLicenseState() == 0 && LicenseMeter.GetLicenseState() == (MetaResult)0;
        }

        ByteFlags flags = ImageRenderHelper.ResolveImageInfo(image);
        // Otherwise the image is default either when its resolved flags are 1, or when the flags
        // are zero, the first state is not 1 and the second state is zero.
        return (int)flags == 0 && (XmlNameMapper.GetLicenseState() != (CompressionType4)1 && (int)LicenseMeter.GetLicenseState() == 0)
            || flags == (ByteFlags)1;
    }

    internal double MeasureStream(Stream stream)
    {
        return MeasureLength(GetStreamLength(stream));
    }

    internal long MeasureLength(long length)
    {
        long counter = 0L;
        LicenseMeter.chhq(ref counter, length);
        // The length is returned unchanged, and the counter passed by reference is a local value
        // that is discarded.
        return length;
    }

    internal void ApplyLength(long length)
    {
        LicenseMeter.ChargeCalls((int)length);
    }

    internal static long GetStreamLength(Stream stream)
    {
        return stream.Length;
    }
}
