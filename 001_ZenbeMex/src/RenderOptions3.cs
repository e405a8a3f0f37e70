/// <summary>
/// Holds six rendering values fixed at construction: an enabled flag, width, height, depth, a label
/// and a flagged flag, each read back through a getter.
/// </summary>
internal sealed class RenderOptions3
{
	private readonly bool enabled;
	private readonly int width;
	private readonly int height;
	private readonly int depth;
	private readonly string label;
	private readonly bool flagged;

	/// <summary>
	/// Values are stored as given; nothing checks for a null label or negative sizes.
	/// </summary>
	public RenderOptions3(bool enabled, int width, int height, int depth, string label, bool flagged)
	{
		this.enabled = enabled;
		this.width = width;
		this.height = height;
		this.depth = depth;
		this.label = label;
		this.flagged = flagged;
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public int GetWidth()
	{
		return width;
	}

	public int GetHeight()
	{
		return height;
	}

	public int GetDepth()
	{
		return depth;
	}

	public string GetLabel()
	{
		return label;
	}

	public bool IsFlagged()
	{
		return flagged;
	}
}
