/// <summary>
/// Holds a float array and a scale factor as a binary-serialized value, starting with an empty
/// array and a scale of 0.
/// </summary>
[Configuration(FormatKind.Binary)]
internal sealed class ScaledValues
{
	private float[] values;
	private float scale;
	
	[DefaultConstructor]
	public ScaledValues()
		:
		base()
	{
		Values = new float[0];
		Scale = 0f;
	}
	
	[Serialized]
	public float[] Values
	{
		get
		{
			return values;
		}
		set
		{
			values = value;
		}
	}
	
	[Serialized]
	public float Scale
	{
		get
		{
			return scale;
		}
		set
		{
			scale = value;
		}
	}
	
	/// <summary>
	/// The array is copied, so editing the clone's values leaves this instance as it was; a null
	/// array stays null.
	/// </summary>
	public ScaledValues Clone()
	{
		ScaledValues clone = new ScaledValues();
		clone.Values = Values == null ? null : (float[])Values.Clone();
		clone.Scale = Scale;
		return clone;
	}
}
