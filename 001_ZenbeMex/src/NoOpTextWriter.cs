/*
 * A text buffer that discards every write: TryWriteText always returns false, the length is always
 * 0, and each GetBuffer call returns a new empty StringBuilder.
 */
using System.Text;

internal sealed class NoOpTextWriter : ITextBuffer2
{
	public NoOpTextWriter()
	{
	}

	public void WriteText(string text)
	{
	}

	public bool TryWriteText(string text)
	{
		return false;
	}

	public void WriteLine(string text)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public int GetLength()
	{
		return 0;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public string GetName()
	{
		return StringTable.GetString(1246198394);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public StringBuilder GetBuffer()
	{
		return new StringBuilder();
	}
}
