/// <summary>
/// Holds seven independent int values, each with a plain getter and setter that accept any int
/// without checks.
/// </summary>
internal sealed class IntSeptet
{
	private int alpha;

	private int beta;

	private int gamma;

	private int delta;

	private int epsilon;

	private int zeta;

	private int eta;

	/// <summary>
	/// Zeroing every field here gives the same result as the field defaults, so the reverse order
	/// of the calls has no effect.
	/// </summary>
	internal IntSeptet()
	{
		SetEta(0);
		SetZeta(0);
		SetEpsilon(0);
		SetDelta(0);
		SetGamma(0);
		SetBeta(0);
		SetAlpha(0);
	}

	public int GetAlpha()
	{
		return alpha;
	}

	public void SetAlpha(int value)
	{
		alpha = value;
	}

	public int GetBeta()
	{
		return beta;
	}

	public void SetBeta(int value)
	{
		beta = value;
	}

	public int GetGamma()
	{
		return gamma;
	}

	public void SetGamma(int value)
	{
		gamma = value;
	}

	public int GetDelta()
	{
		return delta;
	}

	public void SetDelta(int value)
	{
		delta = value;
	}

	public int GetEpsilon()
	{
		return epsilon;
	}

	public void SetEpsilon(int value)
	{
		epsilon = value;
	}

	public int GetZeta()
	{
		return zeta;
	}

	public void SetZeta(int value)
	{
		zeta = value;
	}

	public int GetEta()
	{
		return eta;
	}

	public void SetEta(int value)
	{
		eta = value;
	}
}
