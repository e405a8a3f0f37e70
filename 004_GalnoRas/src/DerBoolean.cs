/*
 * Represents an ASN.1 DER BOOLEAN as a single content byte. Instances come from a one-byte array,
 * from the shared True (255) and False (0) singletons, or from a tagged object. WriteTo passes tag
 * 1, the universal BOOLEAN tag, with that byte to the output stream. Equality, hashing and
 * ToString all go through IsTrue, so any nonzero byte counts as true.
 */
using System;

internal sealed class DerBoolean : PdfObject
{
    private readonly byte value;

    public DerBoolean(byte[] bytes)
    {
        // The array must hold exactly one byte. That byte is kept as given, so a value such as 1
        // is written back as 1, not as 255.
        if (bytes.Length != 1)
        {
            throw new ArgumentException("byte value should have 1 byte in it", "val");
        }
        value = bytes[0];
    }

    private DerBoolean(bool value)
    {
        this.value = value ? (byte)255 : (byte)0;
    }

    public static readonly DerBoolean False = new DerBoolean(false);

    public static readonly DerBoolean True = new DerBoolean(true);

    public static DerBoolean GetInstance(object obj)
    {
        // A null argument returns null instead of throwing.
        if (obj == null || obj is DerBoolean)
        {
            return (DerBoolean)obj;
        }
        throw new ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
    }

    public static DerBoolean GetInstance(bool value)
    {
        return value ? True : False;
    }

    public static DerBoolean GetInstance(Asn1TaggedObject obj, bool isExplicit)
    {
        PdfObject baseObject = obj.GetBaseObject();
        // Under explicit tagging the base object must already be a DerBoolean. Otherwise a
        // non-DerBoolean base is cast to DerOctets2, and its GetEncoded bytes go through the
        // one-byte constructor.
        if (isExplicit || baseObject is DerBoolean)
        {
            return GetInstance((object)baseObject);
        }
        return new DerBoolean(((DerOctets2)baseObject).GetEncoded());
    }

    public bool IsTrue()
    {
        return value != 0;
    }

    internal override void WriteTo(Asn1OutputStream output)
    {
        byte[] bytes = new byte[1];
        bytes[0] = value;
        output.agfu(1, bytes);
    }

    protected override bool IsEqualTo(PdfObject other)
    {
        DerBoolean otherBoolean = other as DerBoolean;
        if (otherBoolean == null)
        {
            return false;
        }
        // This compares truth values, not raw bytes, so a stored 1 equals True's 255.
        // ComputeHashCode follows the same rule, which keeps hashing consistent with equality.
        return IsTrue() == otherBoolean.IsTrue();
    }

    protected override int ComputeHashCode()
    {
        return IsTrue().GetHashCode();
    }

    public override string ToString()
    {
        return IsTrue() ? "TRUE" : "FALSE";
    }
}
