/*
 * Runs one cipher pass over glyph data, using the key source's bytes as the key and writing into a
 * new buffer whose size the cipher gives.
 */
using ZenbeMex.Shaping.HarfBuzz;

internal sealed class BlockTransformer : IChecksumSource
{
    private readonly bxp keySource;

    private readonly CipherInfo cipher;

    public int BlockSize
    {
        get
        {
            return cipher.bpnr();
        }
    }

    public BlockTransformer(bxp featuresAndAlternates)
    {
        keySource = featuresAndAlternates;
        cipher = featuresAndAlternates.aogr().cdca();
    }

    public byte[] Encrypt(byte[] glyphData)
    {
        byte[] array = new byte[cipher.bpns()];
        // Throws InvalidCastException if the key source is not a ByteBlob.
        cipher.bpnr(array, glyphData, ((ByteBlob)(object)keySource).data);
        return array;
    }
}
