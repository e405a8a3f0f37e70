/// <summary>
/// Delegates every ParseWithFlags call to the base parser after setting flag value 4 in the load
/// flags.
/// </summary>
internal sealed class OptionForcingParser : aiy
{
	public OptionForcingParser()
		: base()
	{
	}

	public override IRenderContext ParseWithFlags(CellStyle style, IHandleHolder2 holder, IRenderContext context, bool flag, int first, int second, LoadFlags2 flags)
	{
		flags |= (LoadFlags2)4;
		return base.ParseWithFlags(style, holder, context, flag, first, second, flags);
	}
}
