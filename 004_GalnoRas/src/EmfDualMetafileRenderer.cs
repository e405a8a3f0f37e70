/// <summary>
/// Loads the metafile as a node through SessionHandler when the state allows markup, and falls back
/// to ScopedResourceHost after logging a warning when bcel.bigg() is true and the markup kind is
/// none.
/// </summary>
internal sealed class EmfDualMetafileRenderer : MetafileRenderer
{
	protected override CloneableNode __n381ac6d124ccee2345bd322e(FieldState state)
	{
		if (state.IsMarkupKindAllowed())
		{
			using (SessionHandler sessionHandler = new SessionHandler(GetMetafile(), bcel))
			{
				CloneableNode result = sessionHandler.LoadInternal(state.IsMarkupKindNone() || state.IsContentKindNone(), state.GetIsActive());
				if (!bcel.bigg() || !state.IsMarkupKindNone())
				{
					return result;
				}
			}
			LogFallbackWarning();
		}
		// Cleared before the fallback load, including when markup was never allowed.
		bcel.bigg(false);
		using (ScopedResourceHost resourceHost = new ScopedResourceHost(GetMetafile(), bcel))
		{
			return resourceHost.LoadInternal(state.IsContentKindNone(), state.GetIsActive());
		}
	}

	private void LogFallbackWarning()
	{
		bcel.bigi().__n9191d37d23091104fdce607a(LogLevel3.Warning, LogCategory.Rendering, "EMF+ part of EMF+ dual metafile cannot be correctly rendered. Fallback to EMF part rendering will be performed.");
	}
}
