/// <summary>
/// Adds a float weight and a byte mode to StyledElement, each with a plain getter and setter; both
/// start at zero.
/// </summary>
internal abstract class TimedStyleBase : StyledElement
{
	private float weight;
	private byte mode;
	internal float Weight()
	{
		float result = this.weight;
		return result;
	}
	internal void SetWeight(float value)
	{
		this.weight = value;
	}
	internal byte Mode()
	{
		byte result = this.mode;
		return result;
	}
	internal void SetMode(byte value)
	{
		this.mode = value;
	}
}
