/// <summary>
/// Picks one of three fill objects by the processor's count (0, 1 or 2) and throws
/// PsdFormatException2 for any other count.
/// </summary>
[Label]
internal sealed class RecordFactory2
{
	public RecordFactory2(){}

	public static ObservableItem CreateByType(RasterImageProcessor processor, RecordTable table)
	{
		switch (processor.GetCount())
		{
			case 0:
				return new ColorFillNode();
			case 1:
				return new GradientBrush3();
			case 2:
				return new PatternFill();
			default:
				throw new PsdFormatException2(StringTable.GetString(1522727188));
		}
	}
}
