/*
 * Holds a text value as one of several string object types, chosen by a numeric code, and returns
 * it as a PdfObject or as plain text. The two text constructors keep only the first 200
 * characters, so a 250-character string keeps 200.
 */
using System;

internal sealed class CssValueHolder : AsnEncodable, IAsn1Choice
{
    internal readonly int StringType;
    internal readonly INamedText Source;

    public CssValueHolder(int stringType, string text)
    {
        if (text.Length > 200)
        {
            text = text.Substring(0, 200);
        }
        StringType = stringType;
        // Codes 0 to 3 choose the wrapper. Any other code falls back to DerUtf8String, as code 2
        // does, while StringType still records the code given.
        switch (stringType)
        {
            case 0:
                Source = new Utf8Text(text);
                return;
            case 2:
                Source = new DerUtf8String(text);
                return;
            case 3:
                Source = new Asn1String(text);
                return;
            case 1:
                Source = new BmpString(text);
                return;
        }
        Source = new DerUtf8String(text);
    }

    public CssValueHolder(string text)
    {
        if (text.Length > 200)
        {
            text = text.Substring(0, 200);
        }
        StringType = 2;
        Source = new DerUtf8String(text);
    }

    /// <summary>
    /// Wraps the object as is: no truncation, and StringType stays 0.
    /// </summary>
    public CssValueHolder(INamedText source)
    {
        Source = source;
    }

    public static CssValueHolder FromObject(object obj)
    {
        if (obj is INamedText)
        {
            return new CssValueHolder((INamedText)obj);
        }
        if (obj is CssValueHolder)
        {
            return (CssValueHolder)obj;
        }
        throw new ArgumentException("unknown object in factory: " + obj.GetType().Name, "obj");
    }

    public override PdfObject GetContent()
    {
        // Source must also be a PdfObject, or this cast throws.
        return (PdfObject)Source;
    }

    public string GetValueText()
    {
        return Source.Text;
    }
}
