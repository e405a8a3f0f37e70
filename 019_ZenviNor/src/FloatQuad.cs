/// <summary>
/// Holds a print command and four mutable floats, and passes ConvertContext.REAL32_BOX to the base
/// holder. Each float has its own getter and setter, and nothing links the four values, so any of
/// them can change independently after construction.
/// </summary>
internal sealed class FloatQuad : ElementHolder2
{
	private float _first;
	private float _second;
	private float _third;
	private float _fourth;

	public FloatQuad(PrintCommand command, float first, float second, float third, float fourth) : base(ConvertContext.REAL32_BOX)
	{
		Command = command;
		_first = first;
		_second = second;
		_third = third;
		_fourth = fourth;
	}

	public float GetFirst()
	{
		return _first;
	}

	public void SetFirst(float value)
	{
		_first = value;
	}

	public float GetSecond()
	{
		return _second;
	}

	public void SetSecond(float value)
	{
		_second = value;
	}

	public float GetThird()
	{
		return _third;
	}

	public void SetThird(float value)
	{
		_third = value;
	}

	public float GetFourth()
	{
		return _fourth;
	}

	public void SetFourth(float value)
	{
		_fourth = value;
	}
}
