/*
 * Holds six values on top of PointHolder2 (level, depth, bounds, label, indices and flags) with
 * plain getters and setters that store and return them without checks; the indices array is kept
 * by reference, so later changes to it by the caller show through GetIndices.
 */
using ZenviNor;

internal class ElementProperties : PointHolder2
{
	private int level;

	private int depth;

	private Rectangle bounds;

	private string label;

	private short[] indices;

	private byte flags;

	public int GetLevel()
	{
		return level;
	}

	public void SetLevel(int value)
	{
		level = value;
	}

	public int GetDepth()
	{
		return depth;
	}

	public void SetDepth(int value)
	{
		depth = value;
	}

	public Rectangle GetBounds()
	{
		return bounds;
	}

	public void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	public string GetLabel()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public short[] GetIndices()
	{
		return indices;
	}

	public void SetIndices(short[] value)
	{
		indices = value;
	}

	public byte GetFlags()
	{
		return flags;
	}

	public void SetFlags(byte value)
	{
		flags = value;
	}
}
