/// <summary>
/// Base for typed records that support no value access: every getter and setter it overrides throws
/// StatusException(15). This covers int, float, string, reference, collection, sub-record and
/// attribute set. A derived type must override whatever it supports; the constructor only forwards
/// the type code.
/// </summary>
internal abstract class ColorData : TypedRecord
{
	protected ColorData(short type)
		: base(type)
	{
	}

	public override int GetInt(short index)
	{
		throw new StatusException(15);
	}

	public override float GetFloat(short index)
	{
		throw new StatusException(15);
	}

	public override TextTriple GetReference()
	{
		throw new StatusException(15);
	}

	public override Quadruple GetCollection()
	{
		throw new StatusException(15);
	}

	public override ColorValue2 GetSubRecord()
	{
		throw new StatusException(15);
	}

	public override string GetStringValue()
	{
		throw new StatusException(15);
	}

	public override void SetInt(short index, int value)
	{
		throw new StatusException(15);
	}

	public override void SetFloat(short index, float value)
	{
		throw new StatusException(15);
	}

	public override void SetString(short index, string value)
	{
		throw new StatusException(15);
	}

	public override AwrPair GetAttributeSet()
	{
		throw new StatusException(15);
	}
}
