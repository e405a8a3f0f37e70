/// <summary>
/// Shared single instance that pops a value from the decode state, converts it with dazy, and
/// passes the result to ApplySecondary.
/// </summary>
internal sealed class DefaultBorderApplier : ApplierBase
{
	public static readonly DefaultBorderApplier Instance;

	static DefaultBorderApplier()
	{
		Instance = new DefaultBorderApplier();
	}

	public override void ApplyLayout(DecodeState state)
	{
		int level = state.PopValue().dazy();
		state.ApplySecondary(level);
	}
}
