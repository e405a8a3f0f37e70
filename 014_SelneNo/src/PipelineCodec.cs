/*
 * Pattern node that watches for three ASCII byte patterns and routes text gathered by its children
 * into a ValueHolder3 context. Its children are a TokenCollector fed with the options' data and
 * two AsciiTextCollectors. It also carries a stack of doubles, created fresh together with the
 * context by ResetState.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class PipelineCodec : ExceptionWrappingBase, IDoubleStack
{
	private ValueHolder3 context;

	private Stack<double> stack;

	public PipelineCodec(CodecOptions imageOptions, ExceptionWrappingBase parent)
		: base(imageOptions, parent)
	{
		secondaryPatterns = new byte[0][];
		primaryPatterns = new byte[3][]
		{
			Encoding.ASCII.GetBytes(StringTable.GetString(1522884086)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522931345)),
			Encoding.ASCII.GetBytes(StringTable.GetString(1522931367))
		};
		List<BytePatternNode> list = new List<BytePatternNode>();
		list.Add(new TokenCollector(this, imageOptions.GetData()));
		list.Add(new AsciiTextCollector(imageOptions, this));
		list.Add(new AsciiTextCollector(imageOptions, this));
		SetChildren(list.ToArray());
	}

	public ValueHolder3 GetContext()
	{
		return context;
	}

	public void SetContext(ValueHolder3 value)
	{
		context = value;
	}

	[SpecialName]
	public Stack<double> GetStack()
	{
		return stack;
	}

	[SpecialName]
	public void SetStack(Stack<double> value)
	{
		stack = value;
	}

	public override void ResetState()
	{
		// Context and stack are replaced, and the first child is re-enabled, before the base reset
		// runs.
		context = new ValueHolder3();
		stack = new Stack<double>();
		((TokenCollector)GetChildren()[0]).SetEnabled(true);
		base.ResetState();
	}

	protected override bool TryMatchAt(int requestedByteCount, out byte[] data, out int availableByteCount)
	{
		// Always reports success, with empty data and the full requested count available.
		availableByteCount = requestedByteCount;
		data = new byte[0];
		return true;
	}

	protected override void AdvanceCounter(int decompressedByteCount)
	{
		base.AdvanceCounter(decompressedByteCount);
	}

	public override void Handle(object item)
	{
		// Token text becomes the context label; text from either ASCII collector becomes the
		// payload with source None. Both paths end in base.Handle.
		TokenCollector tokenCollector = item as TokenCollector;
		if (tokenCollector != null)
		{
			context.SetLabel(tokenCollector.GetText());
			base.Handle(item);
			return;
		}
		AsciiTextCollector textCollector = item as AsciiTextCollector;
		if (textCollector != null)
		{
			context.SetPayload(textCollector.GetText());
			context.SetSource(CompressionMode4.None);
		}
		base.Handle(item);
	}
}
