/// <summary>
/// Adds nothing to ParentState, and its one constructor passes the parent to the base.
/// </summary>
internal sealed class WrappedTableReader : ParentState
{
	internal WrappedTableReader(ParentState parent) : base(parent)
	{
	}
}
