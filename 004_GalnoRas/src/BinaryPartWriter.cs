/// <summary>
/// Emits octets under tag number 4, the ASN.1 OCTET STRING tag, either the held array or a caller's
/// slice.
/// </summary>
internal class BinaryPartWriter : DerOctets2
{
    internal override void WriteTo(Asn1OutputStream output) =>
        output.agfu(4, octets);

    internal static void WriteBytes(Asn1OutputStream output, byte[] bytes, int offset, int length) =>
        output.agfu(4, bytes, offset, length);
}
