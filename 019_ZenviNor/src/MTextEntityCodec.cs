/*
 * Adds buffer and handle steps around the MText base reader and writer. ReadBody clears the buffer
 * before reading, and Process writes inside a new buffer that is committed afterwards. Text uses
 * the plain ReadString and WriteString forms.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal class MTextEntityCodec : MTextBackgroundFill
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 writer)
	{
		StartNewBuffer();
		base.Process(writer);
		CommitBuffer();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	internal override void WriteText(string text)
	{
		WriteString(text);
	}

	protected override void ReadTail()
	{
		// The owner handle position is set before the base tail runs.
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		ResetHandleBase();
		base.WriteFields(writer);
	}

	protected override void OnBeginInsertion()
	{
		// Reads the reference rectangle height when insertion data begins.
		CadMText cadMText = GetEntity2();
		cadMText.ReferenceRectangleHeight = ReadDoubleField();
	}

	protected override void OnReadReferenceWidth()
	{
		// The stored reference rectangle height is written back into this slot.
		CadMText cadMText = GetEntity2();
		reader.WriteDouble(cadMText.ReferenceRectangleHeight);
	}
}
