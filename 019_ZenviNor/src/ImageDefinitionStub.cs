/*
 * Adjusts a base object reader: ClearBuffer runs before the base body read, text comes from
 * ReadString, and SeekToOwnerHandle runs before the base tail read.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>
/// Represents Label object loader.
/// </summary>
internal sealed class ImageDefinitionStub : CadAcshTorusObject
{
	public override void ReadBody()
	{
		this.ClearBuffer();
		base.ReadBody();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	protected override void ReadTail()
	{
		this.SeekToOwnerHandle();
		base.ReadTail();
	}
}
