/*
 * Writes an object to the ASN.1 output stream by dispatching on its runtime type. A null goes to
 * agfu, a PdfObject writes itself, an AsnEncodable writes its content, and anything else raises
 * IOException.
 */
using System;

internal sealed class Asn1ObjectWriter : Asn1OutputStream
{
    public Asn1ObjectWriter(System.IO.Stream os) : base(os)
    {
    }

    [Obsolete("Use version taking an Asn1Encodable arg instead")]
    public override void VisitObject(object obj)
    {
        if (obj == null)
        {
            agfu();
            return;
        }

        // PdfObject is tested first, so an object that is also an AsnEncodable is written by its
        // own WriteTo.
        if (obj is PdfObject)
        {
            ((PdfObject)obj).WriteTo(this);
            return;
        }

        if (obj is AsnEncodable)
        {
            ((AsnEncodable)obj).GetContent().WriteTo(this);
            return;
        }

        throw new System.IO.IOException("object not Asn1Encodable");
    }
}
