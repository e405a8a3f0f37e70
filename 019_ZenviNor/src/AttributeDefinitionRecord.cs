/*
 * Codec for attribute-definition text records. Reading clears the buffer before the base body
 * read. Writing wraps the base Process in a new buffer and commits it afterwards. Text goes
 * through plain string read and write.
 */
using ZenviNor.FileFormats.Cad.CadObjects.AttEntities;

internal class AttributeDefinitionRecord : TextEntityCodec2
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 A_0)
	{
		StartNewBuffer();
		base.Process(A_0);
		CommitBuffer();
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

	protected override void WriteFields(BitWriter5 A_0)
	{
		ResetHandleBase();
		base.WriteFields(A_0);
	}

	protected override void OnFieldsSet()
	{
		CadAttDef attDef = GetAttDef();
		// Reads one bit and stores it as 0 or 1 in the attribute definition's lock-position flag.
		short num = (short)(ReadBit() ? 1 : 0);
		attDef.LockPositionFlag = num;
	}

	protected override void OnPromptSet()
	{
		ReadByteValue();
	}

	internal override void WriteText(string A_0)
	{
		WriteString(A_0);
	}

	protected override void ReadTail(BitWriter5 A_0)
	{
		// Emits a single zero byte as the tail.
		reader.WriteByte(0);
	}
}
