/*
 * Acts as a node with one start tag, three alternative end tags and a single AsciiStringWriter
 * child. Write records the text of each AsciiStringWriter it receives as a new EntryItem2 with no
 * flag in the tag table, then hands every value to the base class.
 */
using System.Text;

internal sealed class TagStreamWriter : BaseNode
{
	private ValueHolder tagTable;

	public TagStreamWriter(PixelBufferOptions options, BaseNode parent) : base(options, parent)
	{
		StartTags = new byte[][] { Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582122)) };
		EndTags = new byte[][]
		{
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582047)),
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582065)),
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109582058))
		};
		SetChildren(new FilterNode[] { new AsciiStringWriter(options, this) });
	}

	public ValueHolder GetTagTable()
	{
		return tagTable;
	}

	public void SetTagTable(ValueHolder value)
	{
		tagTable = value;
	}

	public override void Reset()
	{
		// The table is null until Reset or SetTagTable runs, so calling Write with a writer before
		// then throws NullReferenceException.
		tagTable = new ValueHolder();
		base.Reset();
	}

	protected override void ResetAt(int index)
	{
		base.ResetAt(index);
	}

	public override void Write(object value)
	{
		AsciiStringWriter writer = value as AsciiStringWriter;
		if (writer != null)
		{
			EntryItem2 entry = new EntryItem2();
			entry.SetValue(writer.GetText());
			entry.SetFlag(ElementFlag.None);
			GetTagTable().GetValue().Add(entry);
		}
		base.Write(value);
	}
}
