/// <summary>
/// Plain holder for a mode byte, a size and a parent SettingsBase; each has a getter and a setter
/// that store values without checks.
/// </summary>
internal sealed class ParseState4
{
	private byte mode;

	private int size;

	private SettingsBase parent;

	public byte GetMode()
	{
		return mode;
	}

	public void SetMode(byte value)
	{
		mode = value;
	}

	public int GetSize()
	{
		return size;
	}

	public void SetSize(int value)
	{
		size = value;
	}

	public SettingsBase GetParent()
	{
		return parent;
	}

	public void SetParent(SettingsBase value)
	{
		parent = value;
	}
}
