/*
 * Builds drawing-side fill and line settings for a shape, either by taking prepared stroke, fill
 * and font info from a FormattedItem or by translating the shape's fill and line formats. The
 * private constructor starts each writer with new FillSettings and ArrowSpec objects, both seeded
 * from the shape painter's value. CreateFromShape then runs ApplyFill and ApplyLine, and both pass
 * gradient formats to ApplyGradient, which resolves each stop color against the workbook.
 */
using System.Drawing;

/// <summary>
/// Converts the fill, line and gradient formats of a shape into drawing settings.
/// </summary>
internal sealed class ShapeWriter
{
    [TrackedAttribute]
    private Shape2 owner;

    [TrackedAttribute]
    private Workbook workbook;

    private FillSettings fill;

    private ArrowSpec line;

    [TrackedAttribute]
    private TextBrushInfo textBrush;

    private ShapeWriter(Shape2 owner, Workbook workbook)
    {
        this.owner = owner;
        this.workbook = workbook;
        fill = new FillSettings(null);
        // Fill and line both start from the painter's oqm().bmnx() value; fill.xgo starts true,
        // and textBrush stays null unless CreateFromSource sets it.
        fill.xgn = owner.GetPainter().oqm().bmnx();
        fill.xgo = true;
        line = new ArrowSpec(null);
        line.bcju = owner.GetPainter().oqm().bmnx();
        textBrush = null;
    }

    internal Shape2 GetContext()
    {
        return owner;
    }

    internal void SetContext(Shape2 value)
    {
        owner = value;
    }

    internal FillSettings GetFormatState()
    {
        return fill;
    }

    internal void SetFormatState(FillSettings value)
    {
        fill = value;
    }

    internal ArrowSpec GetWriter()
    {
        return line;
    }

    internal void SetWriter(ArrowSpec value)
    {
        line = value;
    }

    internal TextBrushInfo GetExtraData()
    {
        return textBrush;
    }

    internal void SetExtraData(TextBrushInfo value)
    {
        textBrush = value;
    }

    /// <summary>
    /// Creates a new instance from already prepared settings.
    /// </summary>
    internal static ShapeWriter CreateFromSource(FormattedItem source, Workbook workbook, Shape2 owner)
    {
        // A null source gives null rather than a writer with default settings.
        if (source == null)
        {
            return null;
        }

        ShapeWriter result = new ShapeWriter(owner, workbook);
        result.SetWriter(source.GetStrokeInfo());
        result.SetFormatState(source.GetFillInfo());
        result.SetExtraData(source.GetFontInfo());
        return result;
    }

    /// <summary>
    /// Creates a new instance from the fill and line formats of a shape.
    /// </summary>
    internal static ShapeWriter CreateFromShape(FillFormatCore fillFormat, ColumnFormatter2 lineFormat, Workbook workbook, Shape2 owner)
    {
        ShapeWriter result = new ShapeWriter(owner, workbook);
        result.ApplyFill(fillFormat);
        result.ApplyLine(lineFormat);
        return result;
    }

    private void ApplyFill(FillFormatCore format)
    {
        // Records the fill type, then takes the brush from xgt() and passes it back through xgq so
        // the cases below can adjust it.
        fill.xgp = format.GetFillType();
        cqm brush = fill.xgt();
        fill.xgq(brush);
        FillKind2 kind = format.GetFillType();

        switch (kind)
        {
            // goto case makes any unlisted kind behave like None.
            default:
                goto case FillKind2.None;
            case FillKind2.Solid:
                fill.xgq(false);
                // Solid fills set a color from the solid fill's two values and then clear the
                // brush reference.
                fill.xgq(ShapeExporter.ColorWithAlpha(format.GetSolidFill().ajjt(), format.GetSolidFill().ajjo()));
                fill.xgq((cqm)null);
                return;
            case FillKind2.Automatic:
                fill.xgq(true);
                fill.xgq((cqm)null);
                return;
            case FillKind2.Gradient:
                fill.xgq(false);
                brush.ahck(amk.Gradient);
                this.ApplyGradient(format, brush.ahcl());
                return;
            case FillKind2.Pattern:
                fill.xgq(false);
                brush.ahck(amk.Hatch);
                ShapeFormat pattern = format.GetPatternFill();
                brush.ahck(
                    ShapeExporter.EnsureOpaque(pattern.LineColor()),
                    ShapeExporter.EnsureOpaque(pattern.FillColor()),
                    ShapeExporter.MapHatchStyle(format.GetPatternType()));
                return;
            case FillKind2.Texture:
                // A texture without picture bytes is handled like None; an exception while
                // building the texture brush also falls back to xgq(true).
                if (format.GetPictureFill().bchr() == null)
                {
                    fill.xgq(true);
                    return;
                }

                try
                {
                    fill.xgq(false);
                    brush.ahck(amk.Texture);
                    ShapeExporter.ApplyBorderStyle(format, brush.ahck());
                    byte[] data = format.GetPictureFill().bchr();
                    if (data == null)
                    {
                        break;
                    }
                    brush.ahck().ayva(data);
                }
                catch
                {
                    fill.xgq(true);
                }

                break;
            case FillKind2.None:
                fill.xgq(true);
                break;
        }
    }

    private void ApplyLine(ColumnFormatter2 format)
    {
        // A line counts as absent when aovf() is false or its fill type is None or Automatic; in
        // that case nothing else is copied.
        bool isNone = !format.aovf() || (format.GetFillType() == FillKind2.None
            || format.GetFillType() == FillKind2.Automatic);
        line.bcjx(isNone);

        if (!isNone)
        {
            line.bcjx(format.GetFillType());
            line.bcjx(ShapeExporter.MapDashStyle(format.aovi()));
            line.bcjx(format.aovg());
            line.bcjx(format.aovj());
            line.bcjx(format.aovk());
            // Scales aovs() by msv()/72 and rounds by adding 0.5 and truncating to int. Example,
            // if msv() returns 96: 1.5 gives 2.0 + 0.5 = 2.5, which becomes 2, and 0.2 gives 0.77,
            // which becomes 0.
            line.bcjx((float)(int)(format.aovs() * UnitConverter3.msv() / 72d + 0.5));

            // bckf() reads back the width just set; a result below 1, such as the 0 above, is
            // raised to 1 so a present line keeps some width.
            if (line.bckf() < 1f)
            {
                line.bcjx(1f);
            }

            line.bcjx(ShapeExporter.ColorWithAlpha(format.GetTransparencyFraction(), format.GetForeColor()));

            if (format.GetGradientFill() != null)
            {
                this.ApplyGradient(format, line.bckm());
            }
        }
    }

    private void ApplyGradient(FillFormatCore format, GradientFill2 gradient)
    {
        // Without a gradient format, the target gradient is left untouched.
        if (format.GetGradientFill() == null)
        {
            return;
        }

        GradientEditor editor = format.GetGradientFill();
        gradient.SetAngle(editor.aezm);
        gradient.SetRotateWithShape(editor.afab());
        gradient.SetStyle(ShapeExporter.autd(editor.aezz()));
        gradient.SetPlacement(ShapeExporter.autd(editor.afaa()));

        ChartItem chartItem = null;
        for (int i = 0; i < editor.aezt().Count; i++)
        {
            GradientStop2 stop = editor.aezt()[i];
            // Each stop color is resolved against the workbook with a null chart item. Its alpha
            // is then replaced by bsuv() scaled from 0..100 to 0..255 with integer division; for
            // example, 50 gives 50 * 255 / 100 = 127. A value above 100 gives an alpha over 255,
            // which FromArgb rejects.
            Color color = stop.bsus.anii(workbook, chartItem);
            color = Color.FromArgb(stop.bsuv() * 255 / 100, color);
            // Stops are added in the editor's order, each at position bsut().
            gradient.PublicStops().mfs(color, (float)stop.bsut());
        }
    }
}
