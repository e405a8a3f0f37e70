/*
 * Writes one value to this writer: null becomes a null element, an Asn1Object writes itself
 * through kdz, a SerializableBase writes the object that GetIdentity returns, and any other type
 * throws IOException.
 */
using System;
using System.IO;

sealed internal class Asn1ObjectWriter : TaggedWriter
{
    [Obsolete("Use version taking an Asn1Encodable arg instead")]
    public override void WriteObject(object asn1Object)
    {
        if (asn1Object == null)
        {
            WriteNull();
        }
        else
            if (asn1Object is Asn1Object)
        {
            ((Asn1Object)asn1Object).kdz(this);
        }
        else
                if (asn1Object is SerializableBase)
        {
            ((SerializableBase)asn1Object).GetIdentity().kdz(this);
        }
        else
        {
            throw new IOException(StringPool.Lookup(-188223301));
        }
    }
}
