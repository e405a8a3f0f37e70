/// <summary>
/// Wraps a CipherEngine4 that is set up once for one direction and key, and exposes it as an
/// ICryptoCipher that handles one block per call. The key and block sizes are read from the engine
/// right after Init and cached. Transform runs each block through the engine's read, process and
/// write steps in that order and returns what WriteBlock returns.
/// </summary>
internal sealed class BlockTransform2 : ICryptoCipher
{
    private CipherEngine4 engine;

    private readonly int keySize;

    private readonly int blockSize;

    public BlockTransform2(bool forEncryption, KeyMaterial2 key)
    {
        engine = new CipherEngine4();
        engine.Init(forEncryption, key);
        keySize = engine.GetKeySize();
        blockSize = engine.GetBlockSize();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int KeySize()
    {
        return keySize;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int BlockSize()
    {
        return blockSize;
    }

    public int Transform(byte[] input, int inputOffset, int inputLength, byte[] output, int outputOffset, System.Security.Cryptography.RandomNumberGenerator random)
    {
        KeyMaterial6 block = engine.ReadBlock(input, inputOffset, inputLength);
        KeyMaterial6 result = engine.Process(block);
        return engine.WriteBlock(result, output, outputOffset);
    }
}
