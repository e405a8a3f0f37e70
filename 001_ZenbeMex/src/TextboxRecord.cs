/// <summary>
/// A record of kind NodeKind4.ClientTextbox that holds one 32-bit integer, read with
/// BinaryReader.ReadInt32 and written back through RecordWriter.bowd.
/// </summary>
internal sealed class TextboxRecord : RecordBase4
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Internal or private element.")]
	private int textboxValue;

	internal TextboxRecord()
		: base(NodeKind4.ClientTextbox, 0)
	{
	}

	protected override void ReadData(System.IO.BinaryReader reader)
	{
		this.textboxValue = reader.ReadInt32();
	}

	protected override void WriteData(RecordWriter writer)
	{
		writer.bowd(this.textboxValue);
	}

	internal int GetTextboxValue()
	{
		return this.textboxValue;
	}

	internal void SetTextboxValue(int value)
	{
		this.textboxValue = value;
	}
}
