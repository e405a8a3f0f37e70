using Aspose.PSD;

/// <summary>
/// Codec state that pairs a clip rectangle with a table source created at construction.
/// </summary>
internal sealed class ClipRegionState : CodecBase
{
	private TableSource table;
	private Rectangle clipRectangle;

	public ClipRegionState()
	{
		table = new TableSource();
	}
}
