/*
 * Wraps an Asn1Element as an AsnEncodable, built either from text or through FromObject, and
 * GetContent passes straight through to that element.
 */
using System;

internal sealed class NameWrapper : AsnEncodable
{
    private readonly Asn1Element element;

    private NameWrapper(Asn1Element seq)
    {
        element = seq;
    }

    public NameWrapper(string text)
    {
        element = new Asn1Element(text);
    }

    /// <summary>
    /// Returns an existing NameWrapper unchanged and wraps an INamedText; anything else goes to the
    /// throwing branch, and a null obj also lands there, where obj.GetType() itself throws.
    /// </summary>
    public static NameWrapper FromObject(object obj)
    {
        if (obj is NameWrapper)
        {
            return (NameWrapper)obj;
        }
        else if (obj is INamedText)
        {
            return new NameWrapper(Asn1Element.Wrap(obj));
        }
        else
        {
            throw new System.ArgumentException("Unknown object in GetInstance: " + obj.GetType().Name, "obj");
        }
    }

    public Asn1Element GetElement()
    {
        return element;
    }

    public override PdfObject GetContent()
    {
        return element.GetContent();
    }
}
