/*
 * Builds a clipped ShapeGroup drawing for a Forms 2.0 OLE control. CreatePainter switches on the
 * control's Type to choose a concrete renderer subclass, casting the control to the class that
 * renderer expects; an unsupported type returns null. The subclass's PaintContent fills the shared
 * mShape using the protected helpers for background, border, inner area and arrow buttons. Each
 * helper takes its geometry from the control's left, top, width and height. After painting, the
 * whole group is clipped to the control rectangle.
 */
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing.Ole;

internal abstract class FormControlRenderer
{
    protected readonly DocumentBase Document;
    /// <summary>Drawing object containing Control.</summary>
    protected readonly ShapeGroup mShape = new ShapeGroup(null);
    /// <summary>
    /// Supplies the geometry, colours and border settings for every helper below; it is set once by
    /// the constructor.
    /// </summary>
    private readonly Forms2OleControl mControl;

    protected FormControlRenderer(DocumentBase d, Forms2OleControl e)
    {
        mControl = e;
        Document = d;
    }

    /// <summary>
    /// Each subclass implements this to add its shapes to mShape. CreatePainter calls it once,
    /// before clipping.
    /// </summary>
    protected abstract void PaintContent();

    #region Creation
    /// <summary>Creates relative EnP type of control.<para/>
    /// May return null if this type of control is not supported or doesn't supposed to be in the document.
    /// </summary>
    /// <returns>Creates according control type from Forms2Control.</returns>
    public static ShapeGroup CreatePainter(DocumentBase d, Forms2OleControl e)
    {
        Forms2OleControlType x = e.Type;
        FormControlRenderer f;

        // Each case casts e to the concrete control class its renderer expects, so a control whose
        // Type disagrees with its runtime class throws InvalidCastException.
        switch (x)
        {
            case Forms2OleControlType.Textbox:
                f = new ControlTextBoxLayout(d, (TextBoxControl)e);
                break;

            case Forms2OleControlType.CheckBox:
                f = new CheckBoxPainter(d, (CheckBoxControl)e);
                break;

            case Forms2OleControlType.OptionButton:
                f = new OptionButtonPainter(d, (OptionButtonControl)e);
                break;

            case Forms2OleControlType.ComboBox:
                f = new ComboBoxPainter(d, (ValueControl)e);
                break;

            case Forms2OleControlType.ListBox:
                f = new MarkerDecorator(d, (ListBoxControl)e);
                break;

            case Forms2OleControlType.ToggleButton:
                f = new ToggleButtonPainter(d, (ToggleButtonControl)e);
                break;

            case Forms2OleControlType.CommandButton:
                f = new CommandButtonLayout(d, (CommandButtonControl)e);
                break;

            case Forms2OleControlType.Label:
                f = new ComputedLayoutPass(d, (LabelOleControl)e);
                break;

            case Forms2OleControlType.ScrollBar:
                f = new ScrollBarPainter(d, (ScrollBarControl)e);
                break;

            case Forms2OleControlType.SpinButton:
                f = new SpinButtonPainter(d, (SpinButtonOleControl)e);
                break;

            case Forms2OleControlType.Image:
                f = new PageBackgroundImage(d, (ImageOleControl)e);
                break;

            default:
                // Cannot process such control.
                return null;
        }

        f.PaintContent();

        // Clipping is set after PaintContent, so it covers every shape the subclass added.
        f.mShape.SetClipPath(PathData.FromRectangle(f.GetControlBounds()));
        return f.mShape;
    }
    #endregion

    /// <summary>Returns the bounds of the control.</summary>
    protected System.Drawing.RectangleF GetControlBounds()
    {
        // Converts position and size to float. For example, left 10, top 20, width 100 and height
        // 30 give a rectangle spanning x 10 to 110 and y 20 to 50.
        return new System.Drawing.RectangleF(
            (float)mControl.GetLeft(), (float)mControl.GetTop(), (float)mControl.Width, (float)mControl.Height);
    }

    protected void PaintBackground()
    {
        DrawBackground(ColorValue2.FromArgb(mControl.BackColor));
    }

    /// <summary>
    /// Uses the back colour at alpha 128, mixed with white, instead of the plain back colour that
    /// PaintBackground uses.
    /// </summary>
    protected void PaintShadedBackground()
    {
        DrawBackground(ColorMath.MixColors(
            ColorValue2.FromArgb(128, mControl.BackColor.R, mControl.BackColor.G, mControl.BackColor.B),
            ColorValue2.White));
    }

    private void DrawBackground(ColorValue2 color)
    {
        // A transparent back style adds no shape at all.
        if (mControl.GetBackStyle() == ControlBackStyle.Transparent)
            return;

        DrawingShape background = DrawingShape.CreateRectangle(GetControlBounds());
        background.SetFill(new SolidFill(color));
        mShape.Add(background);
    }

    protected void PaintBorder()
    {
        // Each 3D effect adds its own frame shape. Flat and any unlisted value fall back to a
        // 0.7-wide line in the border colour, or to an empty group when the border style is 0.
        switch (mControl.GetSpecialEffect())
        {
            case BorderStyle3.Bump:
                mShape.Add(ControlShapes.RaisedBorder(GetControlBounds()));
                break;
            case BorderStyle3.Etched:
                mShape.Add(ControlShapes.SunkenBorder(GetControlBounds()));
                break;
            case BorderStyle3.Raised:
                mShape.Add(ControlShapes.RaisedFrame(GetControlBounds()));
                break;
            case BorderStyle3.Sunken:
                mShape.Add(ControlShapes.SunkenFrame(GetControlBounds()));
                break;
            case BorderStyle3.Flat:
            default:
                mShape.Add((int)mControl.GetBorderStyle() == 0 ? new ShapeGroup(null) : ControlShapes.ThickBorder(GetControlBounds(), 0.7f, ColorValue2.FromArgb(mControl.GetBorderColor())));
                break;
        }
    }

    protected System.Drawing.RectangleF GetInnerBounds()
    {
        // The pad comes from GetBorderWidth, so the inner area sits inside what PaintBorder drew.
        // For example, bounds 10,20 sized 100x30 with a 3D effect give 11.4,21.4 to 108.6,48.6.
        float borderPad = GetBorderWidth();

        return System.Drawing.RectangleF.FromLTRB(
            GetControlBounds().Left + borderPad, GetControlBounds().Top + borderPad,
            GetControlBounds().Right - borderPad, GetControlBounds().Bottom - borderPad);
    }

    protected float GetBorderWidth()
    {
        // All four 3D effects count as 1.4 wide. A flat border counts as 0.7, which matches the
        // line width PaintBorder uses, and no border counts as 0.
        switch (mControl.GetSpecialEffect())
        {
            case BorderStyle3.Raised:
            case BorderStyle3.Sunken:
            case BorderStyle3.Etched:
            case BorderStyle3.Bump:
                return 1.4F;

            case BorderStyle3.Flat:
            default:
                // Looks a little bit split, so add to inner bounds a little value (neighbours with a control border).
                return (int)mControl.GetBorderStyle() == 0 ? 0 : 0.7F;
        }
    }

    /// <summary>
    /// Adds a back-colour rectangle, then a raised frame, then an arrow glyph in the fore colour,
    /// in that order. A direction outside the four listed adds no glyph.
    /// </summary>
    protected void PaintButtonFrame(ArrowDirection arrowDirection, System.Drawing.RectangleF ownerControlBorder)
    {
        DrawingShape background = DrawingShape.CreateRectangle(ownerControlBorder);
        background.SetFill(new SolidFill(ColorValue2.FromArgb(mControl.BackColor)));
        mShape.Add(background);

        mShape.Add(ControlShapes.RaisedFrame(ownerControlBorder));

        ColorValue2 arrowColor = ColorValue2.FromArgb(mControl.ForeColor);
        switch (arrowDirection)
        {
            case ArrowDirection.Left:
                mShape.Add(ControlShapes.LeftArrowGlyph(ownerControlBorder, arrowColor));
                break;
            case ArrowDirection.Right:
                mShape.Add(ControlShapes.RightArrowGlyph(ownerControlBorder, arrowColor));
                break;
            case ArrowDirection.Up:
                mShape.Add(ControlShapes.UpArrowGlyph(ownerControlBorder, arrowColor));
                break;
            case ArrowDirection.Down:
                mShape.Add(ControlShapes.DownArrowGlyph(ownerControlBorder, arrowColor));
                break;
        }
    }
}
