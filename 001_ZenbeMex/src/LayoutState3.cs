/*
 * Holds layout values for one state (two offsets, a brush, a rotation and a clip shape) behind
 * get/set pairs, and makes the base buffer factory produce FloatBuffer instances.
 */
using ZenbeMex;
internal sealed class LayoutState3 : lta
{
	private double offsetX;

	private double offsetY;

	private ay brush;

	private double rotation;

	private uht clipShape;

	/// <summary>
	/// A new state starts with rotation 0, a default brush and both offsets set to NaN. clipShape
	/// keeps its default.
	/// </summary>
	public LayoutState3(usc source)
		: base(source)
	{
		SetRotation(0.0);
		SetBrush(default(ay));
		SetOffsetX(double.NaN);
		SetOffsetY(double.NaN);
	}

	public double GetOffsetX()
	{
		return offsetX;
	}

	public void SetOffsetX(double value)
	{
		offsetX = value;
	}

	public double GetOffsetY()
	{
		return offsetY;
	}

	public void SetOffsetY(double value)
	{
		offsetY = value;
	}

	public ay GetBrush()
	{
		return brush;
	}

	public void SetBrush(ay value)
	{
		brush = value;
	}

	public double GetRotation()
	{
		return rotation;
	}

	public void SetRotation(double value)
	{
		rotation = value;
	}

	public uht GetClipShape()
	{
		return clipShape;
	}

	public void SetClipShape(uht value)
	{
		clipShape = value;
	}

	/// <summary>
	/// Each call returns a new FloatBuffer of the requested size.
	/// </summary>
	public override BufferBase bbrs(int size)
	{
		return new FloatBuffer(size);
	}
}
