/// <summary>
/// Holds a single float tagged with the REAL32 kind passed to the base class, optionally paired
/// with a PrintCommand kept in the inherited field.
/// </summary>
internal sealed class FloatDataValue : ElementHolder2
{
	internal float floatValue;

	public FloatDataValue(PrintCommand command)
		: base(ConvertContext.REAL32)
	{
		ceoo = command;
	}

	/// <summary>
	/// The inherited command field is not assigned by this constructor.
	/// </summary>
	public FloatDataValue(float value)
		: base(ConvertContext.REAL32)
	{
		floatValue = value;
	}

	public FloatDataValue(PrintCommand command, float value)
		: base(ConvertContext.REAL32)
	{
		ceoo = command;
		floatValue = value;
	}

	public float GetValue()
	{
		return this.floatValue;
	}

	public void SetValue(float value)
	{
		floatValue = value;
	}
}
