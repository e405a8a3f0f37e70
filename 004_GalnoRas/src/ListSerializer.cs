/*
 * Writes an ASN.1 value in BER indefinite-length form when the output is one of two writer types,
 * and defers to the base encoding otherwise.
 */
using System.Collections;

sealed class ListSerializer : ByteValueEntry
{
    override internal void WriteTo(Asn1OutputStream output)
    {
        if (output is Asn1ObjectWriter || output is BerObjectWriter)
        {
            // agfu receives 0xA0, the BER identifier bits for a context-specific constructed tag,
            // together with byou.
            output.agfu(0x000000A0, byou);
            // A length octet of 0x80 selects the indefinite form, so no content length has to be
            // computed first.
            output.WriteByte(0x80);
            if (!IsConstructed())
            {
                if (!byov)
                {
                    IEnumerable items;
                    // An octet string that is not already an Asn1Converter is rebuilt from its
                    // encoded bytes so its items can be enumerated. Any type not handled here
                    // throws.
                    if (byow is DerOctets2)
                    {
                        if (byow is Asn1Converter) items = (Asn1Converter)byow;
                        else
                        {
                            DerOctets2 octets = (DerOctets2)byow;
                            items = new Asn1Converter(octets.GetEncoded());
                        }
                    }
                    else if (byow is EncodableSequence) items = (EncodableSequence)byow;
                    else if (byow is Asn1Collection) items = (Asn1Collection)byow;
                    else throw EnvironmentHelpers.CreateNotImplemented(byow.GetType().Name);
                    foreach (AsnEncodable item in items) output.__nf42a1db6f45f6596beea105d(item);
                }
                else output.__nf42a1db6f45f6596beea105d(byow);
            }
            // Two zero octets form the end-of-contents marker that closes the indefinite length.
            output.WriteByte(0x00);
            output.WriteByte(0x00);
        }
        else base.WriteTo(output);
    }
}
