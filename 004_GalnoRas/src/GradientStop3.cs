/*
 * Represents a gradient stop as a head and tail pair. FromObject reuses or wraps its input,
 * GetContent encodes both parts as a DER sequence, and GetComputedValue returns the tail's
 * content.
 */
using System;

internal sealed partial class GradientStop3 : CssValueTerm
{
    public static GradientStop3 FromObject(object obj)
    {
        if (obj is GradientStop3)
        {
            return (GradientStop3)obj;
        }

        if (obj is EncodableSequence)
        {
            return new GradientStop3((EncodableSequence)obj);
        }

        // A null obj fails both type tests and then throws NullReferenceException on GetType
        // instead of this ArgumentException.
        throw new ArgumentException("Unknown object in factory: " + obj.GetType().FullName, "obj");
    }

    public PdfObject GetComputedValue()
    {
        return GetTail().GetContent();
    }

    public override PdfObject GetContent()
    {
        return new DerSequence(new AsnEncodable[] { GetHead(), GetTail() });
    }
}
