/*
 * Mutable state for a scan: a cursor, a limit and a dirty flag, plus one OptionFlags buffer
 * created with the state. The setters do no range checks, so the cursor may pass the limit.
 */
#nullable disable
internal sealed class ScanState2
{
	private int cursor;
	private int limit;
	private bool dirty;
	private OptionFlags buffer = new OptionFlags();

	public ScanState2()
	{
	}

	public int GetCursor()
	{
		return cursor;
	}

	public void SetCursor(int value)
	{
		cursor = value;
	}

	public int GetLimit()
	{
		return limit;
	}

	public void SetLimit(int value)
	{
		limit = value;
	}

	public bool GetDirty()
	{
		return dirty;
	}

	public void SetDirty(bool value)
	{
		dirty = value;
	}

	public OptionFlags GetBuffer()
	{
		return buffer;
	}
}
