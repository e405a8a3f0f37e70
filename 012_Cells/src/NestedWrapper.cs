/*
 * Wraps a cursor so it reports a fixed ValueKind4 context while Current and GetValue pass straight
 * through to the inner cursor. Wrap rewraps any new cursor with the same kind, so the context
 * carries through.
 */
using System.Security;

internal sealed class NestedWrapper : ForwardingNode
{
	private readonly ValueKind4 kind;

	public NestedWrapper(ValueKind4 valueKind, ICursor cursor) : base(cursor)
	{
		kind = valueKind;
	}
	
	protected override ICursor Wrap(ICursor cursor)
	{
		NestedWrapper wrapper = new NestedWrapper(kind, cursor);
		return wrapper;
	}

	public override ValueKind4 Context()
	{
		return kind;
	}

	public override Cell2 Current()
	{
		return inner.Current();
	}
	
	public override Cell2 GetValue(int row, int column)
	{
		Cell2 cell = inner.GetValue(row, column);
		return cell;
	}
}
