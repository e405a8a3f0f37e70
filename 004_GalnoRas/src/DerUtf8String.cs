/*
 * Holds a string as an ASN.1 UTF8String value. It rejects null text, compares instances by ordinal
 * text equality, and writes itself as tag 12 followed by the UTF-8 bytes of the text.
 */
using System;
using System.Text;
internal sealed class DerUtf8String : NamedValue
{
    private readonly string text;
    public DerUtf8String(string str)
    {
        bool flag = str == null;
        if (flag)
        {
            throw new System.ArgumentNullException("str");
        }
        this.text = str;
    }
    public static DerUtf8String GetInstance(object obj)
    {
        // A null argument passes through as a null result, while any object other than a
        // DerUtf8String throws.
        bool flag = obj == null || obj is DerUtf8String;
        DerUtf8String result;
        if (flag)
        {
            result = (DerUtf8String)obj;
        }
        else
        {
            throw new System.ArgumentException("illegal object in GetInstance: " + obj.GetType().Name);
        }
        return result;
    }
    public static DerUtf8String GetInstance(Asn1TaggedObject obj, bool isExplicit)
    {
        PdfObject baseObject = obj.GetBaseObject();
        // With an explicit tag, or when the base object is already this type, the base object is
        // cast. Otherwise it is read through DerOctets2, and its GetEncoded result becomes the
        // text.
        return (isExplicit || baseObject is DerUtf8String) ? DerUtf8String.GetInstance(baseObject) : new DerUtf8String(DerOctets2.GetInstance(baseObject).GetEncoded());
    }
    public override string Text()
    {
        return this.text;
    }
    protected override bool IsEqualTo(PdfObject other)
    {
        DerUtf8String otherString = other as DerUtf8String;
        return otherString != null && this.text.Equals(otherString.text);
    }
    internal override void WriteTo(Asn1OutputStream output)
    {
        output.agfu(12, Encoding.UTF8.GetBytes(this.text));
    }
}
