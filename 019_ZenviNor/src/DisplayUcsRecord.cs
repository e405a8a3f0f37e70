/*
 * Clears the buffer before the base body read, seeks to the owner handle before the base tail
 * read, and reads text as a plain string.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class DisplayUcsRecord : BlockReferenceHandler
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	internal override string ReadText()
	{
		string result = ReadString();
		return result;
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}
}
