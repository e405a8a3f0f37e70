/*
 * Checks a signature over a data block with the base class key. The constructor rejects any key
 * code that ShortPacking does not report as structural, and birx first requires the source's chunk
 * key to carry that same code.
 */
using System;

/// <summary>
/// Verifies the signature of a data block with a public key.
/// </summary>
internal sealed class KeyedCipherTransform : meu
{
    private readonly int mKeyCode;

    public KeyedCipherTransform(afk owner, RsaPublicKey key, int keyCode) : base(owner, key)
    {
        if (!ShortPacking.IsStructural(keyCode))
            throw new ArgumentException(StringTable.cgza(1246218410));
        mKeyCode = keyCode;
    }

    public override bool birx(inx source, byte[] data)
    {
        ChunkKey chunkKey = source.cbjx();
        if (chunkKey == null || ShortPacking.GetCode(chunkKey) != mKeyCode)
            throw new InvalidOperationException(StringTable.cgza(1246218482) + (chunkKey == null ? null : chunkKey.ToString()));

        // The buffer size comes from the stored key code, which the check above has matched to the
        // source's chunk key.
        int length = ShortPacking.GetDataLength(mKeyCode);
        ByteBuffer3 buffer = ctpe.acby(length);
        RecoverableSignatureEncoder encoder = RecoverableSignatureEncoder.Create(new elp(), buffer);
        encoder.Init(false, (BinaryItemBase)ctpf);
        encoder.Update(data, 0, data.Length);
        return encoder.VerifySignature(source.cbjy());
    }
}
