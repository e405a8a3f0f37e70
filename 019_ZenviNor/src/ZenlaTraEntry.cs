/*
 * Adjusts PyramidClassHandler reading: the buffer is cleared before the body, text is read as a
 * plain string, and the tail seeks to the owner handle before the base tail runs.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad;

internal sealed class ZenlaTraEntry : PyramidClassHandler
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
