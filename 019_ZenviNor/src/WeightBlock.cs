/// <summary>
/// Stores eight independent float weights, numbered 0 through 7, each with its own getter and
/// setter. There are no range checks, no normalization and no link between the slots. A new
/// instance starts with every weight at 0, because float fields default to zero. Callers that need
/// the weights as a set must read or write each slot one at a time.
/// </summary>
internal sealed class WeightBlock
{
	private float weight0;
	private float weight1;
	private float weight2;
	private float weight3;
	private float weight4;
	private float weight5;
	private float weight6;
	private float weight7;
	public float GetWeight0()
	{
		return this.weight0;
	}

	public void SetWeight0(float value)
	{
		weight0 = value;
	}

	public float GetWeight1()
	{
		return this.weight1;
	}

	public void SetWeight1(float value)
	{
		weight1 = value;
	}

	public float GetWeight2()
	{
		return this.weight2;
	}

	public void SetWeight2(float value)
	{
		weight2 = value;
	}

	public float GetWeight3()
	{
		return this.weight3;
	}

	public void SetWeight3(float value)
	{
		weight3 = value;
	}

	public float GetWeight4()
	{
		return this.weight4;
	}

	public void SetWeight4(float value)
	{
		weight4 = value;
	}

	public float GetWeight5()
	{
		return this.weight5;
	}

	public void SetWeight5(float value)
	{
		weight5 = value;
	}

	public float GetWeight6()
	{
		return this.weight6;
	}

	public void SetWeight6(float value)
	{
		weight6 = value;
	}

	public float GetWeight7()
	{
		return this.weight7;
	}

	public void SetWeight7(float value)
	{
		weight7 = value;
	}
}
