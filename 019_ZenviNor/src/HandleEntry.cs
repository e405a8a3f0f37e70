/*
 * Mutable holder for a code, an index and a long handle; ScaleObject collects these and later uses
 * the code 4 entries to look up objects by handle.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class HandleEntry
{
	private int code;

	private int index;

	private long handle;

	public int GetCode()
	{
		return code;
	}

	public void SetCode(int value)
	{
		code = value;
	}

	public int GetIndex()
	{
		return index;
	}

	public void SetIndex(int value)
	{
		index = value;
	}

	public long GetHandle()
	{
		return handle;
	}

	public void SetHandle(long value)
	{
		handle = value;
	}
}
