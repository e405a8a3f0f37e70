/// <summary>
/// Shared stateless instance. Visiting only pops the current decode context.
/// </summary>
internal sealed class DefaultVisitor : ApplierBase
{
	public static readonly DefaultVisitor Instance = new DefaultVisitor();

	//==========================================
	public override void Visit(DecodeState state) { state.PopContext(); }
}
