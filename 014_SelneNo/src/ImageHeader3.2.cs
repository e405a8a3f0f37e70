/// <summary>
/// Holds image placement and format values: integer width, height, left and top, a uint flags word
/// and colour, an int depth, a double scale, and arrays of DchItemCollection layers and double
/// weights. Every accessor reads or stores its field directly, so arrays are shared with the
/// caller. No relation between values, such as matching lengths of layers and weights, is enforced.
/// </summary>
internal sealed class ImageHeader3
{
	private int width;

	private int height;

	private int left;

	private int top;

	private uint flags;

	private int depth;

	private double scale;

	private uint color;

	private DchItemCollection[] layers;

	private double[] weights;

	public int GetWidth()
	{
		return width;
	}

	public void SetWidth(int value)
	{
		width = value;
	}

	public int GetHeight()
	{
		return height;
	}

	public void SetHeight(int value)
	{
		height = value;
	}

	public int GetLeft()
	{
		return left;
	}

	public void SetLeft(int value)
	{
		left = value;
	}

	public int GetTop()
	{
		return top;
	}

	public void SetTop(int value)
	{
		top = value;
	}

	public uint GetFlags()
	{
		return flags;
	}

	public void SetFlags(uint value)
	{
		flags = value;
	}

	public int GetDepth()
	{
		return depth;
	}

	public void SetDepth(int value)
	{
		depth = value;
	}

	public double GetScale()
	{
		return scale;
	}

	public void SetScale(double value)
	{
		scale = value;
	}

	public double[] GetWeights()
	{
		return weights;
	}

	public void SetWeights(double[] value)
	{
		weights = value;
	}

	public uint GetColor()
	{
		return color;
	}

	public void SetColor(uint value)
	{
		color = value;
	}

	public DchItemCollection[] GetLayers()
	{
		return layers;
	}

	public void SetLayers(DchItemCollection[] value)
	{
		layers = value;
	}
}
