/// <summary>Holds a colour and two values clamped to the range from 0 to 1.</summary>
internal sealed class UnitPair
{
	private readonly Color2 __color;
	private readonly float __first;
	private readonly float __second;

	public UnitPair(Color2 color, float first, float second)
	{
		this.__color = color;
		// Each value is clamped on construction. For example, 1.7 becomes 1, -0.2 becomes 0, and
		// 0.3 is kept.
		this.__first = first > 1.0 ? 1f : (float) (first < 0.0 ? 0.0 : (double) first);
		this.__second = second > 1.0 ? 1f : (second < 0.0 ? 0.0f : second);
	}

	public Color2 GetColor()
	{
		return this.__color;
	}

	public float GetFirst()
	{
		return this.__first;
	}

	public float GetSecond()
	{
		return this.__second;
	}

	public bool IsDegenerate()
	{
		// Holds only when the colour equals default(Color2) and both values lie strictly between
		// 0.49 and 0.51. For example, first 0.5 and second 0.505 qualify.
		return IsEmptyColor(this.GetColor()) && IsNearHalfSecond(this.GetFirst()) && IsNearHalf(this.GetSecond());
	}

	public static bool IsEmptyColor(Color2 color)
	{
		return color == default(Color2);
	}

	public static bool IsNearHalf(float value)
	{
		return value > 0.49f && value < 0.51f;
	}

	public static bool IsNearHalfSecond(float value)
	{
		return value > 0.49f && value < 0.51f;
	}
}
