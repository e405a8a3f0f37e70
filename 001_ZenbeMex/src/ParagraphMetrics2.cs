/*
 * Derives indent figures for a paragraph from its measured list-label layout. FromParagraph is the
 * only way to obtain an instance. It fills the first-line, right and left indents plus an
 * available width, and each setter records whether its value counts as present. The first-line and
 * left flags are set only when MathUtil.efpr returns false for the value. The right indent is
 * always marked present.
 */
using ZenbeMex;

internal sealed class ParagraphMetrics2
{
	private double firstLineIndent;

	private bool hasFirstLineIndent;

	private double leftIndent;

	private bool hasLeftIndent;

	private double rightIndent;

	private bool hasRightIndent;

	private double availableWidth;

	private ParagraphMetrics2()
	{
	}

	internal double GetFirstLineIndent()
	{
		return firstLineIndent;
	}

	private void SetFirstLineIndent(double value)
	{
		firstLineIndent = value;
		hasFirstLineIndent = !MathUtil.efpr(value);
	}

	internal bool HasFirstLineIndent()
	{
		return hasFirstLineIndent;
	}

	public double GetAvailableWidth()
	{
		return availableWidth;
	}

	internal double GetRightIndent()
	{
		return rightIndent;
	}

	private void SetRightIndent(double value)
	{
		rightIndent = value;
		hasRightIndent = true;
	}

	internal bool HasRightIndent()
	{
		return hasRightIndent;
	}

	internal double GetLeftIndent()
	{
		return leftIndent;
	}

	private void SetLeftIndent(double value)
	{
		leftIndent = value;
		hasLeftIndent = !MathUtil.efpr(leftIndent);
	}

	internal bool HasLeftIndent()
	{
		return hasLeftIndent;
	}

	internal static ParagraphMetrics2 FromParagraph(Paragraph paragraph)
	{
		ListLabelLayout layout = ListLabelLayout.Measure(paragraph);
		ParagraphMetrics2 metrics = new ParagraphMetrics2();
		metrics.SetFirstLineIndent(layout.IndentWidth());
		// Example: indent 720, hanging 360 and label 200 give 160. A negative result is kept as
		// availableWidth but is clamped to 0 for the right indent.
		double remaining = layout.IndentWidth() - layout.Hanging() - layout.LabelWidth();
		metrics.availableWidth = remaining;
		metrics.SetRightIndent((remaining > 0.0) ? remaining : 0.0);
		// The left indent is the tab position measured from the indent, so a tab before the indent
		// makes it negative.
		metrics.SetLeftIndent(layout.TabPosition() - layout.IndentWidth());
		return metrics;
	}
}
