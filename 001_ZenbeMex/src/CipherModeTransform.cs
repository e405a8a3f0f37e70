/*
 * Blinds or unblinds one big-number block using a key's modulus and exponent and a stored blinding
 * factor. Initialize unwraps the parameters, configures the chunk buffer and fixes the direction.
 * Process then turns bytes into a number through the chunk buffer, transforms it and converts it
 * back. Initialize must run before Process, because the key and the factor stay null until it
 * does.
 */
using System.Runtime.CompilerServices;

internal sealed class CipherModeTransform : IStreamWriter2
{
	private readonly IChunkBuffer chunkBuffer;

	private KeyParameters2 key;

	private BigNumber blindingFactor;

	private bool forEncryption;

	[SpecialName]
	public string Name()
	{
		return StringTable2.Lookup(-2076537408);
	}

	public CipherModeTransform()
		: this((IChunkBuffer)new DefaultChunkBuffer())
	{
	}

	public CipherModeTransform(IChunkBuffer d)
	{
		chunkBuffer = d;
	}

	public void Initialize(bool d, ICipherParameters e)
	{
		CipherParameters2 wrapped = e as CipherParameters2;
		// Accepts a CipherParameters2 wrapper whose GetParameters yields BlindingParameters, or
		// BlindingParameters directly. Any other type makes the cast throw InvalidCastException.
		BlindingParameters value = ((wrapped == null) ? ((BlindingParameters)e) : ((BlindingParameters)wrapped.GetParameters()));
		chunkBuffer.SetFlag(d, value.GetKey());
		forEncryption = d;
		key = value.GetKey();
		blindingFactor = value.GetBlindingFactor();
	}

	public int GetInputSize()
	{
		return chunkBuffer.GetCapacity();
	}

	public int GetOutputSize()
	{
		return chunkBuffer.GetLength();
	}

	public byte[] Process(byte[] d, int e, int x)
	{
		BigNumber number = chunkBuffer.WriteChunk(d, e, x);
		// A true direction from Initialize selects Blind and false selects Unblind.
		number = ((!forEncryption) ? Unblind(number) : Blind(number));
		return chunkBuffer.ToBytes(number);
	}

	private BigNumber Blind(BigNumber d)
	{
		BigNumber result = blindingFactor;
		// Computes d times (factor^exponent mod modulus) and then reduces it. For example, with
		// modulus 33, exponent 3, factor 2 and d 5: 2^3 mod 33 = 8, 5*8 = 40, and 40 mod 33 = 7.
		result = d.Multiply(result.ModPow(key.GetExponent(), key.GetModulus()));
		return result.Mod(key.GetModulus());
	}

	private BigNumber Unblind(BigNumber d)
	{
		BigNumber modulus = key.GetModulus();
		BigNumber value = d;
		// Multiplies by the value ModInverse returns for the modulus and blinding factor, then
		// reduces modulo the modulus so the result stays below it.
		BigNumber inverse = BigIntegerHelpers.ModInverse(modulus, blindingFactor);
		return value.Multiply(inverse).Mod(modulus);
	}
}
