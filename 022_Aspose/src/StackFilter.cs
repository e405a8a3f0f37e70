/*
 * A load node that builds three child filters, a NamedTokenParser followed by two AsciiTextDecoder
 * instances, and passes them to tah. Initialize must run before items arrive, because it creates
 * the EntryItem2 and the stack of doubles; until then both are null and ProcessItem throws
 * NullReferenceException on parser or decoder blocks. The node reads nothing itself: TryReadChunk
 * hands back an empty chunk and the same step.
 */
using System.Collections.Generic;
using System.Text;

internal sealed class StackFilter : BaseNode, IStackHolder
{
	private EntryItem2 entry;

	private System.Collections.Generic.Stack<double> valueStack;

	public StackFilter(PixelBufferOptions loadContext, BaseNode nextLoadHandler)
		: base(loadContext, nextLoadHandler)
	{
		szw = new byte[0][];
		szv = new byte[3][]
		{
			System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109594052)),
			System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502555)),
			System.Text.Encoding.ASCII.GetBytes(StringTable.DecodeString(2109502531))
		};
		// Initialize casts arho()[0] to NamedTokenParser; the parser is kept first in this list.
		System.Collections.Generic.List<FilterNode> list = new System.Collections.Generic.List<FilterNode>();
		list.Add(new NamedTokenParser(this, loadContext.GetData()));
		list.Add(new AsciiTextDecoder(loadContext, this));
		list.Add(new AsciiTextDecoder(loadContext, this));
		tah(list.ToArray());
	}

	public EntryItem2 GetValueStack()
	{
		return entry;
	}

	public void SetValueStack(EntryItem2 value)
	{
		entry = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public System.Collections.Generic.Stack<double> ValueStack()
	{
		return valueStack;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void ValueStack(System.Collections.Generic.Stack<double> value)
	{
		valueStack = value;
	}

	public override void Initialize()
	{
		entry = new EntryItem2();
		valueStack = new System.Collections.Generic.Stack<double>();
		((NamedTokenParser)(object)arho()[0]).tah(true);
		base.Initialize();
	}

	protected override bool TryReadChunk(int step, out byte[] data, out int resultStep)
	{
		resultStep = step;
		data = new byte[0];
		return true;
	}

	protected override void SkipBytes(int headerSize)
	{
		base.SkipBytes(headerSize);
	}

	/// <summary>
	/// Parser text goes to entry.aezd, decoder text goes there followed by ElementFlag.None, and
	/// other block types skip both; every block still reaches the base handler.
	/// </summary>
	public override void ProcessItem(object block)
	{
		NamedTokenParser parser;
		if ((parser = block as NamedTokenParser) != null)
		{
			entry.aezd(parser.GetParsedText());
		}
		else
		{
			AsciiTextDecoder decoder;
			if ((decoder = block as AsciiTextDecoder) != null)
			{
				entry.aezd((object)decoder.GetDecodedText());
				entry.aezd(ElementFlag.None);
			}
		}
		base.ProcessItem(block);
	}
}
