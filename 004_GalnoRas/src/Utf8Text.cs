/*
 * Wraps a string as an ASN.1 text value that is written with tag 22 as ASCII bytes. The
 * constructor can reject characters above 127. Factory methods accept a value that is already an
 * instance or null, or unwrap a tagged object. Equality and hashing use the wrapped string, with
 * ordinal comparison.
 */
using System;

internal partial class Utf8Text : NamedValue
{
    private readonly string text;

    public Utf8Text(string str, bool validate)
    {
        if (str == null)
        {
            throw new ArgumentNullException("str");
        }
        if (validate && !IsAsciiOnly(str))
        {
            throw new ArgumentException("string contains illegal characters", "str");
        }
        text = str;
    }

    public static Utf8Text FromObject(object obj)
    {
        if (obj == null || obj is Utf8Text)
        {
            // Null passes through as null. Any other type throws.
            return (Utf8Text)obj;
        }
        throw new ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
    }

    public static Utf8Text FromTaggedObject(Asn1TaggedObject taggedObject, bool isExplicit)
    {
        PdfObject baseObject = taggedObject.GetBaseObject();
        // Explicit tagging, or a base object that is already this type, goes through FromObject.
        // Implicit tagging otherwise reads the base object as octets and wraps their encoded
        // bytes.
        if (isExplicit || baseObject is Utf8Text)
        {
            return FromObject(baseObject);
        }
        return new Utf8Text(((DerOctets2)baseObject).GetEncoded());
    }

    public override string Text()
    {
        return text;
    }

    public byte[] GetBytes2()
    {
        return TextEncodingHelper.AsciiStringToBytes(text);
    }

    internal override void WriteTo(Asn1OutputStream output)
    {
        output.WriteEncoded(22, GetBytes2());
    }

    protected override int ComputeHashCode()
    {
        return text.GetHashCode();
    }

    protected override bool IsEqualTo(PdfObject obj)
    {
        Utf8Text other = obj as Utf8Text;
        if (other == null)
        {
            return false;
        }
        return text.Equals(other.text);
    }

    public static bool IsAsciiOnly(string str)
    {
        for (int i = 0; i < str.Length; i++)
        {
            char ch = str[i];
            // Only code units 0 to 127 pass; for example, "abc" is accepted and "é" (233) is
            // rejected. An empty string passes.
            if (ch > 127)
            {
                return false;
            }
        }
        return true;
    }
}
