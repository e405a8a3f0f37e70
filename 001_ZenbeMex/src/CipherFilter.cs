/*
 * Wraps an IChunkBuffer: a byte range becomes a number, passes through the buffer's Combine, and
 * becomes bytes again. When Initialize receives a ShapeParameters key, Combine gets the input only
 * after it is combined with a value derived from a fresh random number. The modular inverse of
 * that number is then applied to the output. Initialize must run before Process, or Process
 * throws.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class CipherFilter : IStreamWriter2
{
    private readonly IChunkBuffer encryptor;

    private KeyParameters2 hashAlgorithm;

    private RandomSource3 ivForXorAfterFlip;

    public CipherFilter()
        : this(new oqf())
    {
    }

    public CipherFilter(IChunkBuffer encryptor)
    {
        this.encryptor = encryptor;
    }

    [SpecialName]
    public string Name()
    {
        return StringTable2.Lookup(-2076537408);
    }

    public void Initialize(bool flipBits, ICipherParameters hashAlgorithm)
    {
        RandomSource3 random = null;
        // A CipherParameters2 wrapper carries a random source plus the inner key. It is unwrapped
        // so the buffer receives only the inner key.
        CipherParameters2 parametersWithRandom = hashAlgorithm as CipherParameters2;
        if (parametersWithRandom != null)
        {
            random = parametersWithRandom.copp();
            hashAlgorithm = parametersWithRandom.copo();
        }

        encryptor.SetFlag(flipBits, hashAlgorithm);
        // This cast throws if the inner key is not a KeyParameters2.
        this.hashAlgorithm = (KeyParameters2)hashAlgorithm;
        ivForXorAfterFlip = ResolveParameters(this.hashAlgorithm is ShapeParameters, random);
    }

    public int GetInputSize()
    {
        return encryptor.GetCapacity();
    }

    public int GetOutputSize()
    {
        return encryptor.GetLength();
    }

    public byte[] Process(byte[] buffer, int offset, int count)
    {
        if (hashAlgorithm == null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077763338));
        }

        BigNumber source = encryptor.WriteChunk(buffer, offset, count);
        BigNumber data = DoAdvCryptXorIfExists(source);
        return encryptor.ToBytes(data);
    }

    protected RandomSource3 ResolveParameters(bool isCrypttextNotObfuscated, RandomSource3 passwordSalt)
    {
        // Only ShapeParameters keys need a random source; every other key gets null.
        if (!isCrypttextNotObfuscated)
        {
            return null;
        }

        return KeyFactory.fbkk(passwordSalt);
    }

    private BigNumber DoAdvCryptXorIfExists(BigNumber source)
    {
        ShapeParameters parameters = hashAlgorithm as ShapeParameters;
        if (parameters == null)
        {
            return encryptor.Combine(source);
        }

        BigNumber block = parameters.GetLeft();
        BigNumber spinCountBlockMask = parameters.cnjr();
        // The random value falls between axid and the modulus less axid, drawn from the source
        // resolved in Initialize. Because a new value is drawn on every Process call, the
        // intermediate values differ from call to call.
        BigNumber value = BigIntegerHelpers.RandomInRange(BigNumber.axid, spinCountBlockMask.axjp(BigNumber.axid), ivForXorAfterFlip);
        BigNumber left = value.axja(block, spinCountBlockMask);
        BigNumber inverse = BigIntegerHelpers.ModInverse(spinCountBlockMask, value);
        BigNumber right = left.axjn(source).axjc(spinCountBlockMask);
        BigNumber value2 = encryptor.Combine(right);
        return inverse.axjn(value2).axjc(spinCountBlockMask);
    }
}
