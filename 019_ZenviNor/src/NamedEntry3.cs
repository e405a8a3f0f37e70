/*
 * Reader that clears its buffer before the base body read and seeks to the owner handle before the
 * base tail read.
 */
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg;

internal sealed class NamedEntry3 : VbaProjectObject2
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}
}
