/// <summary>
/// Flushes, lays out a LayoutItem into a BoxItem, and measures with font metrics.
/// </summary>
internal interface ITextLayout2
{
	void Flush();

	BoxItem Layout(LayoutItem item, bool force, float width);

	void Measure(IFontMetrics metrics, float size);
}
