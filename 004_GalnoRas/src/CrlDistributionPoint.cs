/*
 * Wraps an ASN.1 sequence whose elements are read back as distribution points. Instances are built
 * either from an array of points, stored as a DER sequence, or through FromObject, which reuses an
 * existing instance or wraps a parsed sequence; FromCertificate first pulls a sequence out of a
 * tagged object and then goes through FromObject. The sequence is kept as given and returned by
 * GetContent, and every read of the points converts the elements again.
 */
using System;
using System.Text;

internal sealed class CrlDistributionPoint : AsnEncodable
{
    private CrlDistributionPoint(EncodableSequence seq)
    {
        sequence = seq;
    }

    public CrlDistributionPoint(DistributionPoint[] points)
    {
        sequence = new DerSequence(points);
    }

    public static CrlDistributionPoint FromCertificate(Asn1TaggedObject obj, bool isExplicit)
    {
        return FromObject(EncodableSequence.FromParser(obj, isExplicit));
    }

    /// <summary>
    /// Returns the same instance when passed one, null for null, and throws ArgumentException
    /// naming the runtime type for anything that is not an EncodableSequence.
    /// </summary>
    public static CrlDistributionPoint FromObject(object obj)
    {
        if (obj is CrlDistributionPoint)
        {
            return (CrlDistributionPoint)obj;
        }
        if (obj != null)
        {
            if (!(obj is EncodableSequence))
            {
                throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
            }
            return new CrlDistributionPoint((EncodableSequence)obj);
        }
        return null;
    }

    public DistributionPoint[] GetDistributionPoints()
    {
        // The array is sized from the element count, so an empty sequence yields an empty array
        // rather than null.
        DistributionPoint[] result = new DistributionPoint[sequence.GetCount()];
        for (int i = 0; i != sequence.GetCount(); i++)
        {
            result[i] = DistributionPoint.afzy(sequence[i]);
        }
        return result;
    }

    public override PdfObject GetContent()
    {
        return sequence;
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        string newLine = EnvironmentHelpers.NewLine;
        stringBuilder.Append("CRLDistPoint:");
        stringBuilder.Append(newLine);
        DistributionPoint[] array = GetDistributionPoints();
        // Each point goes on its own line, indented by four spaces, after a "CRLDistPoint:" header
        // line.
        for (int i = 0; i != array.Length; i++)
        {
            stringBuilder.Append("    ");
            stringBuilder.Append(array[i]);
            stringBuilder.Append(newLine);
        }
        return stringBuilder.ToString();
    }

    internal readonly EncodableSequence sequence;
}
