/// <summary>
/// Renders by running a disposable SessionHandler over the metafile and options with two flags
/// taken from the state.
/// </summary>
internal sealed class SessionRunner : MetafileRenderer
{
	protected override CloneableNode Render(FieldState state)
	{
		using (SessionHandler handler = new SessionHandler(GetMetafile(), Options))
		{
			return handler.Run(state.IsContentKindNone(), state.GetIsActive());
		}
	}
}
