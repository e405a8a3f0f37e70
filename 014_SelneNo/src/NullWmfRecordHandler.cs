using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Represents a drawing operation that draws nothing.
/// </summary>
internal sealed class NullWmfRecordHandler : WmfRecordHandler
{
	/// <strong>Execute drawing operation</strong>
	/// <param name="currentObject">Current object</param>
	/// <param name="isFill">Draw using Fill</param>
	public override void Execute(WmfObject currentObject, bool isFill, IPositionable device)
	{
		// Do nothing because nothing should be drawed
	}
}
