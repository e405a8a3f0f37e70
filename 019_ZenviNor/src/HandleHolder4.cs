/// <summary>
/// Holds a ColorValue2 handle and an int index as plain fields, with getters and setters that do no
/// checks.
/// </summary>
internal sealed class HandleHolder4 : Element5
{
	public ColorValue2 GetHandle()
	{
		return this.handle;
	}

	public void SetHandle(ColorValue2 value)
	{
		this.handle = value;
	}

	public int GetIndex()
	{
		return this.index;
	}

	public void SetIndex(int value)
	{
		this.index = value;
	}

	private ColorValue2 handle;

	private int index;
}
