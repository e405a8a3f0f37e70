/// <summary>
/// Holds a fixed-point number with a 4-bit fraction. The constructor splits the int into the whole
/// part (bits above 4) and sixteenths (the low 4 bits), and each setter recomputes the float. For
/// example, 40 gives 2 and 8, which is 2.5.
/// </summary>
internal sealed class FixedPointValue : ContextBase
{
	private int wholePart;

	private int fractionPart;

	private float combinedValue;

	public FixedPointValue(int colorIndex)
	{
		Initialize(colorIndex);
	}

	public int GetWholePart()
	{
		return wholePart;
	}

	public void SetWholePart(int value)
	{
		wholePart = value;
		combinedValue = (float)(wholePart + fractionPart / 16.0);
	}

	public int GetFractionPart()
	{
		return fractionPart;
	}

	public void SetFractionPart(int value)
	{
		fractionPart = value;
		combinedValue = (float)(wholePart + fractionPart / 16.0);
	}

	public float GetCombinedValue()
	{
		return combinedValue;
	}

	private void Initialize(int colorIndex)
	{
		wholePart = colorIndex >> 4;
		fractionPart = colorIndex & 15;
		combinedValue = (float)(wholePart + fractionPart / 16.0);
	}
}
