/*
 * Changes the inherited reader-writer so that reading and writing wrap the base steps in buffer
 * and handle setup, and text goes through plain string reads and writes.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal sealed class CommonObjectWriter : SeqendEntityWrapper
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 writer)
	{
		StartNewBuffer();
		// The base output goes into a fresh buffer, which is committed only after the base call
		// returns.
		base.Process(writer);
		CommitBuffer();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	internal override void WriteText(string value)
	{
		WriteString(value);
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		ResetHandleBase();
		base.WriteFields(writer);
	}
}
