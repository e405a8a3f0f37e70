/// <summary>
/// Abstract binary record at an offset that stores an int mode, with a name supplied by subclasses.
/// </summary>
internal abstract class NamedRecord : BinaryRecord
{
	protected int mode;
	internal NamedRecord(long recOffset, int numOfVertLines) : base(recOffset)
	{
		mode = numOfVertLines;
	}
	public int GetMode()
	{
		return mode;
	}

	internal abstract string GetName();
}
