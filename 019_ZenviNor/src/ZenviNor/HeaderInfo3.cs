/*
 * Plain holder for header values covering position, size, flags, a count, a ratio, a segment array
 * and a revision; every accessor reads or writes its field directly, with no checks or derived
 * values.
 */
namespace ZenviNor;

internal sealed class HeaderInfo3
{
	private int width;

	private int height;

	private int left;

	private int top;

	private uint flags;

	private int count;

	private float ratio;

	/// <summary>
	/// Kept by reference: SetSegments stores the caller's array and GetSegments returns that same
	/// array, so edits made through either are shared.
	/// </summary>
	private RenderParameters[] segments;

	private uint revision;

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

	public int GetCount()
	{
		return count;
	}

	public void SetCount(int value)
	{
		count = value;
	}

	public float GetRatio()
	{
		return ratio;
	}

	public void SetRatio(float value)
	{
		ratio = value;
	}

	public RenderParameters[] GetSegments()
	{
		return segments;
	}

	public void SetSegments(RenderParameters[] value)
	{
		segments = value;
	}

	public uint GetRevision()
	{
		return revision;
	}

	public void SetRevision(uint value)
	{
		revision = value;
	}
}
