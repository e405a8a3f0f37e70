using SelneNo.FileFormats.Wmf.Objects;

internal sealed class StateResetHandler : WmfObjectHandler
{
	/// <summary>
	/// Resets the current state.
	/// </summary>
	/// <param name="metafileObject">The metafile object.</param>
	/// <param name="isCreation">if set to <c>true</c> [is creation].</param>
	/// <param name="context">The context.</param>
	public override void ProcessObject(WmfObject metafileObject, bool isCreation, IBorderSettings context)
	{
		// Resets the state held by the current style; the object and the creation flag are not
		// used.
		context.GetStyle().GetState().Reset();
	}
}
