/// <summary>
/// An immutable float pair whose * operator returns the dot product; for example, (1,2)*(3,4) gives
/// 11.
/// </summary>
internal sealed class Vector2F
{
	public readonly float X;

	public readonly float Y;

	public Vector2F(float x, float y)
	{
		X = x;
		Y = y;
	}

	public static float operator* (Vector2F a, Vector2F b)
	{
		return a.X * b.X + a.Y * b.Y;
	}
}
