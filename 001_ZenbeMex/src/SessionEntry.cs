/// <summary>
/// Holds a name, enabled and locked flags, an array of SessionState2 (empty by default) and first
/// and last indexes (-1 by default), all through plain getters and setters. ReadByte returns the
/// constant 2 whatever the stored values are.
/// </summary>
sealed class SessionEntry : ByteSource
{
	private string name;

	private bool enabled;

	private bool locked;

	private SessionState2[] states = new SessionState2[0];

	private int firstIndex = -1;

	private int lastIndex = -1;

	public string GetName()
	{
		return name;
	}

	public void SetName(string value)
	{
		name = value;
	}

	public bool IsEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}

	public bool IsLocked()
	{
		return locked;
	}

	public void SetLocked(bool value)
	{
		locked = value;
	}

	public SessionState2[] GetStates()
	{
		return states;
	}

	public void SetStates(SessionState2[] value)
	{
		states = value;
	}

	public int GetFirstIndex()
	{
		return firstIndex;
	}

	public void SetFirstIndex(int value)
	{
		firstIndex = value;
	}

	public int GetLastIndex()
	{
		return lastIndex;
	}

	public void SetLastIndex(int value)
	{
		lastIndex = value;
	}

	public override byte ReadByte()
	{
		return 2;
	}
}
