/*
 * Builds, in its constructor, an algorithm description and a cipher transform from secretKeySize
 * and the given block cipher; Parameters returns that description and both Transform methods pass
 * bytes through the cipher, wrapping the output in gnt.
 */
using System.Runtime.CompilerServices;

internal class ExecutionContext : ArchiveStore, ResponseResult
{
    private readonly Algorithm algorithm;
    private readonly ICipherTransform cipher;

    [SpecialName]
    public object Parameters()
    {
        return this.algorithm;
    }

    public ByteResult Transform(byte[] input, int offset, int length)
    {
        return new gnt(this.cipher.Transform(input, offset, length));
    }

    public ByteResult TransformAll(byte[] input)
    {
        return new gnt(this.cipher.Transform(input, 0, input.Length));
    }

    public ExecutionContext(bool useBlockCipher, CipherParameters blockCipher, ObjectIdentifier secretKeySize)
    {
        Algorithm keyAlgorithm = new Algorithm(secretKeySize, Defaults.kdx);
        this.algorithm = new Algorithm(ResourceKeys.aimt, new jea(keyAlgorithm, new Algorithm(ResourceKeys.aimu, keyAlgorithm), jea.bvso));
        ICipherTransform d = new fxb(new gav(), Decryptor.azak(secretKeySize));
        // Applied before the field is set, so every Transform call uses the configured cipher.
        d.Apply(useBlockCipher, blockCipher);
        this.cipher = d;
    }
}
