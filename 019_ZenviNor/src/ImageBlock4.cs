/*
 * Plain holder for an image block's bounds, integer flags and payload bytes. The payload setter
 * keeps the caller's array itself, not a copy.
 */
using ZenviNor;

internal sealed class ImageBlock4 : bxr
{
	private Rectangle bounds;

	private int flags;

	private byte[] payload;

	public Rectangle GetBounds()
	{
		return bounds;
	}

	public void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	public int GetFlags()
	{
		return flags;
	}

	public void SetFlags(int value)
	{
		flags = value;
	}

	public byte[] GetPayload()
	{
		return payload;
	}

	public void SetPayload(byte[] value)
	{
		payload = value;
	}
}
