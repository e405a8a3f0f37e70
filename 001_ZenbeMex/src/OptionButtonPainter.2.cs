using ZenbeMex;
using ZenbeMex.Drawing.Ole;

/// <summary>
/// Work class to render the <see cref="ZenbeMex.Drawing.Ole.OptionButtonControl"/> shape.
/// </summary>
internal sealed class OptionButtonPainter : FormControlRenderer
{
	readonly OptionButtonControl control;


	/// <summary>
	/// Initializes a new instance of the <see cref="OptionButtonPainter"/> class.
	/// </summary>
	/// <param name="document">Document.</param>
	/// <param name="control">Control.</param>
	public OptionButtonPainter(DocumentBase document, OptionButtonControl control) : base(document, control)
	{
		this.control = control;
	}


	/// <summary>
	/// Renders ActiveX shape.
	/// </summary>
	protected override void PaintContent()
	{
		// The box and caption are added to the canvas after the background.
		this.PaintBackground();
		this.PaintBox();
		this.PaintCaption();
	}

	/// <summary>
	/// Draws control caption.
	/// </summary>
	private void PaintCaption()
	{
		// On the box side the caption leaves room for the 9-point box, its 1-point inset and a
		// 2-point gap; the other side keeps 2. With the box on the left and bounds 0..100, the
		// caption spans 12..98.
		global::System.Drawing.RectangleF captionBounds = this.control.IsBoxOnRight() ? global::System.Drawing.RectangleF.FromLTRB(this.GetControlBounds().Left + 2.0f, this.GetControlBounds().Top, this.GetControlBounds().Right - 9.0f - 1.0f - 2.0f, this.GetControlBounds().Bottom) : global::System.Drawing.RectangleF.FromLTRB(this.GetControlBounds().Left + 1.0f + 9.0f + 2.0f, this.GetControlBounds().Top, this.GetControlBounds().Right - 2.0f, this.GetControlBounds().Bottom);
		this.Canvas.Add(FormControlShapeFactory.FromOptionButton(this.control, this.Document).InsertTextBoxShape(captionBounds));
	}

	/// <summary>
	/// Draws the circular box.
	/// </summary>
	private void PaintBox()
	{
		global::System.Drawing.RectangleF bounds = this.GetControlBounds();
		// The 9×9 box is centred vertically (4.5 is half its size): bounds 0..20 give top 5.5. It
		// is inset 1 point from its side, and it is drawn checked for any non-zero check state.
		float boxTop = (bounds.Top + this.GetControlBounds().Bottom) / 2.0f - 4.5f;
		global::System.Drawing.RectangleF box = !this.control.IsBoxOnRight() ? new global::System.Drawing.RectangleF(bounds.Left + 1.0f, boxTop, 9.0f, 9.0f) : new global::System.Drawing.RectangleF(this.GetControlBounds().Right - 1.0f - 9.0f, boxTop, 9.0f, 9.0f);
		this.Canvas.Add(ControlShapes.RadioButtonGlyph(box, this.control.GetCheckState() != 0, this.control.GetBoxStyle()));
	}
}
