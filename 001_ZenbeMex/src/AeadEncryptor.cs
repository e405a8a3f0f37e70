/*
 * Sets up an authenticated encryptor that joins a ChaCha20Engine with a separate ITextStream
 * transform. It holds fixed-size buffers for a 32-byte key, a 12-byte nonce, an 80-byte working
 * block and a 16-byte tag, plus counters for associated and payload data. The parameterless
 * constructor passes a new AesBlockCipher through the same checks.
 */
using System;
internal sealed partial class AeadEncryptor : IBlockStream
{
    private readonly byte[] key = new byte[32];
    private readonly byte[] nonce = new byte[12];
    private readonly byte[] block = new byte[80];
    private readonly byte[] tag = new byte[16];
    public AeadEncryptor() : this(new AesBlockCipher())
    {
    }
    private readonly ChaCha20Engine engine;
    private readonly ITextStream cipher;
    public AeadEncryptor(ITextStream blockCipher)
    {
        if (blockCipher == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077767953));
        }
        // Any transform whose GetPosition does not return 16 is refused with an ArgumentException
        // before the engine is created.
        if (16 != blockCipher.GetPosition())
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077767964), StringTable2.Lookup(-2077755136));
        }
        engine = new ChaCha20Engine();
        cipher = blockCipher;
    }
    private byte[] buffer;
    private ulong aadLength;
    private ulong dataLength;
    private AeadEncryptor.AeadState state;
    private int bufferedCount;
    private static readonly byte[] zeroPadding = new byte[15];
}
