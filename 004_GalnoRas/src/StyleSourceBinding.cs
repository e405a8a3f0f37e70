/*
 * Wraps a VerifyOptionsCollection that callers assign through SetSource. The base class's
 * page-count query is answered with that collection's highest page number. HasSourceFlag reports
 * whether all entries are valid, so SetSource must run before either is used.
 */
using System.Diagnostics;

internal class StyleSourceBinding : SignatureOperation
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private VerifyOptionsCollection source;

	public VerifyOptionsCollection GetSource()
	{
		return source;
	}

	public void SetSource(VerifyOptionsCollection value)
	{
		source = value;
	}

	public bool HasSourceFlag()
	{
		return GetSource().AreAllValid();
	}

	internal override int GetPageCountCore()
	{
		return GetSource().GetMaxPageNumber();
	}

	internal override bool RaiseProcessProgress()
	{
		return base.RaiseProcessProgress();
	}
}
