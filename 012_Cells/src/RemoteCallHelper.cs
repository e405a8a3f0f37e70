/*
 * Passes certificate raw data or an entry signature through Asn1Object.ageq, then reads one
 * AlternateKey from the wrapped result. Certificate data is wrapped through Pair2.byaj and entries
 * through ShapeResult.Cast. Any exception on the way is rethrown as ReadError, or as ConvertError
 * for the entry path, with the first exception kept as the inner one.
 */
using System;
internal sealed class RemoteCallHelper
{
    public static AlternateKey ResolveFirst(CertificateData data)
    {
        try
        {
            return Pair2.byaj(Asn1Object.ageq(data.GetRawData())).byan();
        }
        catch (Exception innerException)
        {
            throw new ReadError("Failed to get the AxisTickLabels.", innerException);
        }
    }
    public static AlternateKey ResolveSingle(CertificateData data)
    {
        try
        {
            return Pair2.byaj(Asn1Object.ageq(data.GetRawData())).byaq();
        }
        catch (Exception innerException)
        {
            throw new ReadError("Failed to get the AxisTitle.", innerException);
        }
    }
    public static AlternateKey ResolveFirstFromDescriptor(DatedEntry entry)
    {
        try
        {
            return ShapeResult.Cast(Asn1Object.ageq(entry.GetSignature())).GetMode();
        }
        catch (Exception innerException)
        {
            throw new ConvertError("Failed to get the AxisTickLabels.", innerException);
        }
    }
}
