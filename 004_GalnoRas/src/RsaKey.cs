/// <summary>
/// Holds an RSA key as a modulus and an exponent, plus a flag marking it as private. The
/// constructor throws on a null modulus or exponent, and the read-only fields cannot change
/// afterwards.
/// </summary>
internal sealed class RsaKey
{
	private readonly bool isPrivate;

	private readonly BigNumber2 modulus;

	private readonly BigNumber2 exponent;

	public RsaKey(bool isPrivate, BigNumber2 modulus, BigNumber2 exponent)
	{
		if (modulus == null)
		{
			throw new System.ArgumentNullException("modulus");
		}
		if (exponent == null)
		{
			throw new System.ArgumentNullException("exponent");
		}
		this.isPrivate = isPrivate;
		this.modulus = modulus;
		this.exponent = exponent;
	}

	public bool GetIsPrivate()
	{
		return isPrivate;
	}

	public BigNumber2 GetModulus()
	{
		return modulus;
	}

	public BigNumber2 GetExponent()
	{
		return exponent;
	}
}
