/*
 * Paints a label control as three layers in this order: the background, then the border, then the
 * label's text.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class ComputedLayoutPass : FormControlRenderer
{
	private readonly LabelOleControl label;

	public ComputedLayoutPass(DocumentBase document, LabelOleControl control)
		: base(document, control)
	{
		label = control;
	}

	protected override void PaintContent()
	{
		PaintBackground();
		PaintBorder();
		PaintLabel();
	}

	private void PaintLabel()
	{
		// Builds a text box shape from the label and its document, sizes it to the inner bounds
		// and appends it to Output.
		Output.Add(FormControlShapeFactory.FromLabelControl(label, Document).InsertTextBoxShape(GetInnerBounds()));
	}
}
