/*
 * Builds comparison change items: each FindChange overload creates an item with an empty name,
 * sets the given change type and text, and returns it through its base type.
 */
using GalnoRas.Comparison.Options;

internal sealed class ChangeOptionsFactory2 : IChangeFinder
{
	public BoxMetrics FindChange(ChangeType changeType, string text, IShapeStyle style)
	{
		ComparisonRunItem item = new ComparisonRunItem(string.Empty);
		item.ChangeType(changeType);
		item.SetText(text);
		((FontBase)item.Target()).SetFontProperties(style as FontBase);
		return item;
	}

	public SettingsBase2 FindChange(ChangeType changeType)
	{
		CellComparisonItem2 item = new CellComparisonItem2(string.Empty);
		item.ChangeType(changeType);
		// The text is always empty here, while the styled overload takes the caller's text and
		// copies font settings from the style.
		item.SetText(string.Empty);
		return item;
	}
}
