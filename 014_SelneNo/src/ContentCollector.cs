/*
 * Collects text tokens: a single AsciiTokenCollector child reports to this node, and each report
 * is stored as a ValueHolder3 in the current context's resource list. ResetState or SetContext
 * must run before Handle, because the context starts out null.
 */
using System.Text;

internal sealed class ContentCollector : ExceptionWrappingBase
{
    private ResourceHolder2 context;

    public ResourceHolder2 GetContext()
	{
		return context;
	}

	public void SetContext(ResourceHolder2 a)
	{
		context = a;
	}

	public ContentCollector(CodecOptions a, ExceptionWrappingBase b)
		: base(a, b)
	{
		base.secondaryPatterns = new byte[1][] { Encoding.ASCII.GetBytes("-") };
		base.primaryPatterns = new byte[3][]
		{
			Encoding.ASCII.GetBytes("[D4C23C2C-8077-4063-B8C9-A0A96B8EC72D]"),
			Encoding.ASCII.GetBytes("[DE016CF4-E617-4523-8097-3982B68729C8]"),
			Encoding.ASCII.GetBytes("[3380C048-5FE5-456a-9FD8-405068C764C1]")
		};
		base.SetChildren(new BytePatternNode[1] { new AsciiTokenCollector(a, this) });
	}

	public override void ResetState()
	{
		// A new context on each reset drops the tokens gathered before it.
		context = new ResourceHolder2();
		base.ResetState();
	}

	protected override void AdvanceCounter(int a)
	{
		base.AdvanceCounter(a);
	}

	public override void Handle(object a)
	{
		AsciiTokenCollector collector;
		if ((collector = a as AsciiTokenCollector) != null)
		{
			ValueHolder3 holder = new ValueHolder3();
			holder.SetPayload(collector.GetResultText());
			holder.SetSource(CompressionMode4.None);
			// Each holder is marked CompressionMode4.None and appended in arrival order.
			GetContext().GetResource().Add(holder);
		}
		base.Handle(a);
	}
}
