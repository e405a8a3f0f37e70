/// <summary>
/// Holds two big numbers. Transform parses the input, raises it to SecondKey modulo FirstKey and
/// returns the bytes of the result, calling Clear on both temporaries.
/// </summary>
internal sealed class ModularCipher
{
	internal BigNumber FirstKey;

	internal BigNumber SecondKey;

	public ModularCipher(byte[] P, byte[] G)
	{
		this.FirstKey = new BigNumber(P);
		this.SecondKey = new BigNumber(G);
	}

	public byte[] Transform(byte[] publicKeyRaw)
	{
		byte[] result = null;
		BigNumber value = new BigNumber(publicKeyRaw);
		BigNumber power = value.ModPow(this.SecondKey, this.FirstKey);
		byte[] array = power.ToByteArray();
		result = array;
		value.Clear();
		power.Clear();
		return result;
	}

	public BigNumber GetFirstKey()
	{
		return this.FirstKey;
	}

	public BigNumber GetSecondKey()
	{
		return this.SecondKey;
	}
}
