internal sealed class BlockPair
{
	internal CellColor primary;

	internal CellColor secondary;

	/// <summary>
	/// Deep copy; a null part in the source leaves this side's matching part unchanged rather than
	/// clearing it.
	/// </summary>
	internal void CopyFrom(BlockPair source, CopyContext context)
	{
		if (source.primary != null)
		{
			primary = new CellColor(source.primary.anil());
			primary.anii(source.primary, context);
		}
		if (source.secondary != null)
		{
			secondary = new CellColor(source.secondary.anil());
			secondary.anii(source.secondary, context);
		}
	}
}
