/// <summary>
/// Re-encodes PFX data as DER. EncodeDer parses the bytes and writes them back. ComputeMac also
/// re-encodes the inner content and derives a new MAC over it with bbc.yvv and the given password.
/// It reuses the algorithm head, the cbbi value and the iteration count from the existing MAC data,
/// then rebuilds the PFX with the new MAC.
/// </summary>
internal sealed class MacEncryptionHelper
{
    public static byte[] EncodeDer(byte[] data)
    {
        PfxPdu pfx = new PfxPdu(EncodableSequence.FromObject(PdfObject.ReadFromBytes(data)));
        return pfx.GetBytes("DER");
    }

    public static byte[] ComputeMac(byte[] data, char[] password)
    {
        PfxPdu pfx = new PfxPdu(EncodableSequence.FromObject(PdfObject.ReadFromBytes(data)));
        CompositeEffect content = pfx.GetContent8();
        int iterations;
        DerOctets2 octets = DerOctets2.GetInstance(content.GetSecondary());
        // The content octets are parsed and written back as DER. The MAC is derived from these new
        // bytes, so it covers exactly the content that is saved.
        PdfObject @object = PdfObject.ReadFromBytes(octets.GetEncoded());
        content = new CompositeEffect(content.GetPrimary(), new BinaryPartWriter(@object.GetBytes("DER")));
        oys macData = pfx.GetAttributes();
        try
        {
            iterations = macData.cbbj().ahaq();
            byte[] encodedContent = DerOctets2.GetInstance(content.GetSecondary()).GetEncoded();
            byte[] key = bbc.yvv(macData.cbbh().GetAlgorithm().GetHead(), macData.cbbi(), iterations, password, false, encodedContent);
            // The new algorithm identifier keeps the algorithm head, and its parameters become an
            // empty block.
            CssValueTerm algID = new CssValueTerm(macData.cbbh().GetAlgorithm().GetHead(), EmptyBinaryBlock.Instance);
            AlgorithmAndBytes sigOut = new AlgorithmAndBytes(algID, key);
            macData = new oys(sigOut, macData.cbbi(), iterations);
        }
        catch (System.Exception innerException)
        {
            // Any failure while building the MAC is thrown again as an IOException carrying the
            // inner exception's text.
            throw new System.IO.IOException("error constructing MAC: " + innerException.ToString());
        }
        pfx = new PfxPdu(content, macData);
        return pfx.GetBytes("DER");
    }
}
