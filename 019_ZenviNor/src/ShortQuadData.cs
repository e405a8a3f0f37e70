/// <summary>
/// A shape record holding four 16-bit signed values with plain getters and setters and no checks;
/// each value stays zero until set.
/// </summary>
internal sealed class ShortQuadData : ShapeRecord5
{
	private short valueA;

	private short valueB;

	private short valueC;

	private short valueD;

	internal short GetValueA()
	{
		return valueA;
	}

	internal void SetValueA(short value)
	{
		valueA = value;
	}

	internal short GetValueB()
	{
		return valueB;
	}

	internal void SetValueB(short value)
	{
		valueB = value;
	}

	internal short GetValueC()
	{
		return valueC;
	}

	internal void SetValueC(short value)
	{
		valueC = value;
	}

	internal short GetValueD()
	{
		return valueD;
	}

	internal void SetValueD(short value)
	{
		valueD = value;
	}
}
