/*
 * Builds a text-box shape that reproduces a form control's text and draws it into a ShapeGroup at
 * given bounds. Each From* factory copies text, wrap flag, font name and size, style flags,
 * alignment, color and vertical centering from one control kind into private fields.
 * InsertTextBoxShape then builds the text box from those fields and appends it to the document's
 * first paragraph. It then enlarges that section's page setup, renders the shape into a new
 * ShapeGroup, and lets DrawShape position the group within the bounds. The appended shape and the
 * larger page size both stay in the document afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Helper class to convert various form fields to textboxes.
/// Text boxes are used to preserve the size of the original fields and their appearance on the page.
/// </summary>
internal sealed class FormControlShapeFactory
{
	private readonly ZenbeMex.Document _document;

	private string _text;
	private bool _wrapText;
	private string _fontName;
	private uint _fontSize;
	private Alignment4 _style;
	private TextAlignment _alignment;
	private ColorValue2 _foreColor;
	private bool _centerVert;

    /// <summary>
    /// Initializes a new instance of the <see cref="FormControlShapeFactory"/> class.
    /// </summary>
    private FormControlShapeFactory(ZenbeMex.DocumentBase document)
	{
		// Every shape is built in the document returned by fcxp(true), not in the document passed
		// in.
		this._document = document.fcxp(true);
	}

	public static FormControlShapeFactory FromTextBox(ZenbeMex.Drawing.Ole.TextBoxControl control, ZenbeMex.DocumentBase document)
	{
		// Text wraps only when both fecc() and fecd() return true.
		return new FormControlShapeFactory(document) 
        {
            _text = control.Value, 
            _wrapText = control.fecc() && control.fecd(), 
            _fontName = control.fedz(), 
            _fontSize = control.feea(), 
            _style = control.feeb(), 
            _alignment = control.feec(), 
            _foreColor = ColorValue2.dicc(control.ForeColor), 
            _centerVert = false
        };
	}

	public static FormControlShapeFactory FromLabelControl(LabelOleControl control, ZenbeMex.DocumentBase document)
	{
		return new FormControlShapeFactory(document) 
        {
            _text = control.Caption, 
            _wrapText = control.fecc(), 
            _fontName = control.dbir(), 
            _fontSize = control.dbis(), 
            _style = control.dbit(), 
            _alignment = control.dbiu(), 
            _foreColor = ColorValue2.dicc(control.ForeColor), 
            _centerVert = false
        };
	}

	public static FormControlShapeFactory FromCheckBox(ZenbeMex.Drawing.Ole.CheckBoxControl control, ZenbeMex.DocumentBase document)
	{
		// Check boxes ignore the control's ForeColor, use the fixed color dhwv, and center the
		// text vertically.
		return new FormControlShapeFactory(document) 
        {
            _text = control.Caption, 
            _wrapText = control.fecc(), 
            _fontName = control.febn(), 
            _fontSize = control.febo(), 
            _style = control.febp(), 
            _alignment = control.febq(), 
            _foreColor = ColorValue2.dhwv, 
            _centerVert = true 
        };
	}

	public static FormControlShapeFactory FromValueControl(ValueControl control, ZenbeMex.DocumentBase document)
	{
		return new FormControlShapeFactory(document) 
        {
            _text = control.Value, 
            _wrapText = false, 
            _fontName = control.etwl(), 
            _fontSize = control.etwm(), 
            _style = control.etwn(), 
            _alignment = control.etwo(), 
            _foreColor = ColorValue2.dicc(control.ForeColor), 
            _centerVert = false 
        };
	}

	public static FormControlShapeFactory FromEditControl(ListBoxControl control, ZenbeMex.DocumentBase document)
	{
		return new FormControlShapeFactory(document) 
        {
            _text = control.GetListFillRange(), 
            _wrapText = false, 
            _fontName = control.GetLinkedCell(),
            _fontSize = control.GetColumnCount(),
            _style = control.GetBorderStyle(),
            _alignment = control.GetFont(),
            _foreColor = ColorValue2.dicc(control.ForeColor),
            _centerVert = false 
        };
	}

	public static FormControlShapeFactory FromOptionButton(ZenbeMex.Drawing.Ole.OptionButtonControl control, ZenbeMex.DocumentBase document)
	{
		return new FormControlShapeFactory(document) 
        {
            _text = control.Caption, 
            _wrapText = control.fecc(), 
            _fontName = control.fedu(), 
            _fontSize = control.fedv(), 
            _style = control.fedw(), 
            _alignment = control.fedx(), 
            _foreColor = ColorValue2.dhwv, 
            _centerVert = true 
        };
	}

	public static FormControlShapeFactory FromFrameControl(ToggleButtonControl control, ZenbeMex.DocumentBase document)
	{
		// When GetLinkedValue() is TriState.None the text is drawn in the system GrayText color;
		// otherwise the control's ForeColor is used.
		return new FormControlShapeFactory(document) 
        {
            _text = control.Caption, 
            _wrapText = control.fecc(), 
            _fontName = control.GetCaption(), 
            _fontSize = control.GetGroupId(), 
            _style = control.GetAlignment(), 
            _alignment = control.GetStyleValue(), 
            _foreColor = ColorValue2.dicc((control.GetLinkedValue() == TriState.None) ? SystemColors.GrayText : control.ForeColor), 
            _centerVert = true 
        };
	}

	public static FormControlShapeFactory FromCommandButton(ZenbeMex.Drawing.Ole.CommandButtonControl control, ZenbeMex.DocumentBase document)
	{
		// Command buttons are always left-aligned, so DrawShape never adds a horizontal offset for
		// them.
		return new FormControlShapeFactory(document) 
        {
            _text = control.Caption, 
            _wrapText = control.fecc(), 
            _fontName = control.febs(), 
            _fontSize = control.febt(), 
            _style = control.febu(), 
            _alignment = TextAlignment.Left, 
            _foreColor = ColorValue2.dicc(control.ForeColor), 
            _centerVert = true 
        };
	}

	public Drawable InsertTextBoxShape(RectangleF bounds)
	{
        // Create a shape that will contain this form field
        ZenbeMex.Drawing.Shape shape = this.CreateTextBoxShape(bounds);

        // Add the shape to the temp document temporarily as ShapeRenderer will look for the font in the shape
        // parent's document, and it has to find the document's settings for font substitution
        // to be consistent with document's rendering.
        this._document.FirstSection.Body.FirstParagraph.AppendChild(shape);

        ZenbeMex.PageSetup ps = this._document.FirstSection.PageSetup;
        // These differences between the page size and the fhdo/fhdp values are added to the shape
        // size below, so the page grows by the shape's size on top of them.
        double originalWidth = ps.PageWidth - ps.fhdo();
        double originalHeight = ps.PageHeight - ps.fhdp();
        
        // Set _document page to the shape size to make sure page height (for instance) does not affect
        // the calculation of the shape's rectangle.
        double width = _wrapText ? shape.Width + originalWidth : 1584d;
        // Math.Max means the page is only ever enlarged, never reduced.
        ps.PageWidth = Math.Max(ps.PageWidth, width);
        ps.PageHeight = Math.Max(ps.PageHeight, shape.Height + originalHeight);
		
        ZenbeMex.Rendering.ShapeRenderer renderer = shape.GetShapeRenderer();

        ShapeGroup metafile = new ShapeGroup(null);
        // The renderer's fhjy() output becomes the only drawable added to a fresh, parentless
        // ShapeGroup.
        metafile.ahsr((Drawable)renderer.fhjy());

        // Placement happens after rendering because DrawShape measures the rendered bounds to work
        // out the offsets.
        this.DrawShape(metafile, bounds);

        return metafile;
	}

    private ZenbeMex.Drawing.Shape CreateTextBoxShape(RectangleF bounds)
    {
        // Create a new shape based on this form field
        ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(_document, ZenbeMex.Drawing.ShapeType.TextBox);
		// The shape takes the field's exact size. With no stroke, no fill and zero internal
		// margins, the text starts at the shape's edge.
		shape.Width = bounds.Width;
		shape.Height = bounds.Height;
		shape.Stroked = false;
		shape.Filled = false;
		shape.TextBox.InternalMarginLeft = 0;
		shape.TextBox.InternalMarginRight = 0;
		shape.TextBox.InternalMarginTop = 0;
		shape.TextBox.InternalMarginBottom = 0;
		shape.TextBox.LayoutFlow = ZenbeMex.Drawing.LayoutFlow.Horizontal;
		// Wrapping follows _wrapText, and FitShapeToText is off, so the text never resizes the
		// shape.
		shape.TextBox.TextBoxWrapMode = _wrapText ? ZenbeMex.Drawing.TextBoxWrapMode.Square : ZenbeMex.Drawing.TextBoxWrapMode.None;
		shape.TextBox.FitShapeToText = false;

		ZenbeMex.Paragraph paragraph = new ZenbeMex.Paragraph(_document);
		paragraph.fhfa().emkm(ConvertAlignment(_alignment));
		paragraph.fhfa().emly(false);
		shape.AppendChild(paragraph);

		ZenbeMex.Run fieldRun = new ZenbeMex.Run(_document, _text);
		// _fontSize is divided by 10 with integer division before the cast, so 115 becomes 11 and
		// the fraction is lost; the same value goes to afhd and afgo.
		fieldRun.ffyk().afhd((int)(_fontSize / 10));
		fieldRun.ffyk().afgo((int)(_fontSize / 10));
		fieldRun.ffyk().afgc(_fontName);
		// Each style bit is tested on its own, so Bold|Italic gives bold and italic on, underline
		// None and strikeout off.
		fieldRun.ffyk().afgc(BoolValueWrapper.dhme((_style & Alignment4.Bold) != 0));
		fieldRun.ffyk().afgd(BoolValueWrapper.dhme((_style & Alignment4.Italic) != 0));
		fieldRun.ffyk().afgc((_style & Alignment4.Underline) != 0 ? ZenbeMex.Underline.Single : ZenbeMex.Underline.None);
		fieldRun.ffyk().afgw(BoolValueWrapper.dhme((_style & Alignment4.Strikeout) != 0));
		fieldRun.ffyk().afgd(_foreColor);
		paragraph.AppendChild(fieldRun);

		return shape;
    }

	private static ZenbeMex.ParagraphAlignment ConvertAlignment(TextAlignment alignment)
	{
        // Any alignment other than Left, Center or Right falls back to Left.
        switch (alignment)
        {
            case TextAlignment.Left:
                return ZenbeMex.ParagraphAlignment.Left;
            case TextAlignment.Center:
                return ZenbeMex.ParagraphAlignment.Center;
            case TextAlignment.Right:
                return ZenbeMex.ParagraphAlignment.Right;
            default:
                return ZenbeMex.ParagraphAlignment.Left;
        }
	}

    private void DrawShape(ShapeGroup metafile, RectangleF bounds)
    {
        // Offsets start at zero, so wrapped text and left-aligned text are placed at the bounds
        // origin.
        float offsetX = 0;
		float offsetY = 0;

		// We don't need to move this metafile if wrap text is on
        // as the shape is supposed to be made exactly of the form field's size.
        System.Drawing.RectangleF shapeBounds = new BoundsCalculator().dtwu(metafile);

        // A horizontal shift applies only to unwrapped content narrower than the bounds. Example:
        // bounds width 100 and content width 60 give 40 for Right and 20 for Center; Left and
        // other values keep 0.
        if (!_wrapText && shapeBounds.Width < bounds.Width)
        {
            switch (_alignment)
            {
                case TextAlignment.Right:
                    offsetX = (bounds.Width - shapeBounds.Width);
                    break;
                case TextAlignment.Center:
                    offsetX = (bounds.Width - shapeBounds.Width) / 2;
                    break;
            }
        }

		// Align vertical text to the center.
		if (_centerVert)
		{
			// Example: bounds height 30 and content height 20 give 5; taller content gives a
			// negative offset.
			offsetY = (bounds.Height - shapeBounds.Height) / 2;
		}

        // A matrix is created when the group has none, so the next call always has a matrix to
        // update.
        if (metafile.bcgj() == null)
            metafile.bcgj(new TransformMatrix());

		// The bounds origin plus the computed offsets goes to elfp with MatrixOrder.Prepend,
		// placing the rendered text inside the bounds.
		metafile.bcgj().elfp(bounds.X + offsetX, bounds.Y + offsetY, MatrixOrder.Prepend);
	}
}
