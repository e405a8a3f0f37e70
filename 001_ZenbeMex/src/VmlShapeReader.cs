/*
 * Reads shape data for one ShapeBase in one of two modes, chosen by the state's ebmc() value. In
 * mlPlText mode the shape becomes a text box with cleared insets, nested elements return this
 * handler, and properties go to the base reader. Otherwise, named properties are stored in fields
 * and attributes. When an mlPlPolyline element ends, FinalizeShape turns the fields into position,
 * size, flip and colors. A shape that never received a supported type property is removed with a
 * data-loss warning. inTextBox links the text-mode start and end calls.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class VmlShapeReader : FieldHandlerBase
{
    private readonly ShapeBase shape;
    private bool isSupportedShape;
    private double left;
    private double top;
    private double width;
    private double height;
    private int lineRed;
    private int lineGreen;
    private int lineBlue;
    private int fillRed;
    private int fillGreen;
    private int fillBlue;
    private bool inTextBox;

    public VmlShapeReader(RtfReaderState d, ShapeBase e) : base(d)
    {
        shape = e;
    }

    internal override void ReadShapeAttribute(ValueBuffer d)
    {
        // Text mode calls buud() and ehdh(), resets insets and marks the reader as inside a text
        // box; other modes only apply defaults.
        if (bjog().ebmc() == CompatMode.mlPlText)
        {
            bjoi().buud();
            ehdh();
            ResetTextInsets();
            // An existing 4155 attribute keeps its value, so a type set earlier is not replaced by
            // TextBox.
            if (!shape.fevz().bedl(4155))
            {
                shape.fett(ShapeType.TextBox);
            }
            inTextBox = true;
        }
        else
        {
            ApplyShapeDefaults();
        }
    }

    internal override void FinishShapeElement()
    {
        switch (bjog().ebmc())
        {
            case CompatMode.mlPlPolyline:
                // A supported shape that is not top level is neither finalized nor removed.
                if (shape.IsTopLevel && isSupportedShape)
                {
                    FinalizeShape();
                }
                bjoi().buuc();
                // The unsupported check is independent of IsTopLevel, so any unsupported shape is
                // removed.
                if (!isSupportedShape)
                {
                    shape.Remove();
                    bjod.RaiseWarning(WarningType.DataLoss, "Vml shape is completely unsupported by ZenbeMex.");
                }
                break;
            case CompatMode.mlPlText:
                bjoi().buue();
                // Clearing the flag sends later properties back to the named-property switch.
                inTextBox = false;
                break;
            default:
                base.FinishShapeElement();
                break;
        }
    }

    internal override void ReadFallbackAttribute(ValueBuffer d)
    {
        // In text mode the base fallback runs only while feuo() is null; other modes always use
        // it.
        if (bjog().ebmc() == CompatMode.mlPlText)
        {
            if (shape.feuo() == null)
            {
                base.ReadFallbackAttribute(d);
                return;
            }
        }
        else
        {
            base.ReadFallbackAttribute(d);
        }
    }

    internal override void ReadShapeProperty(ValueBuffer d)
    {
        // Inside a text box every property goes to the base reader unchanged.
        if (inTextBox)
        {
            base.ReadShapeProperty(d);
            return;
        }
        // Each recognized name stores a value and returns; any other name falls through to
        // ApplyRelativePosition.
        switch (d.GetAsString())
        {
            case "v:r":
                // Position and size are converted with UnitConverter4.dosq and applied to the
                // shape only in ApplyBounds.
                left = UnitConverter4.dosq(d.ParseInt());
                return;
            case "v:b":
                top = UnitConverter4.dosq(d.ParseInt());
                return;
            case "v:sr":
                width = UnitConverter4.dosq(d.ParseInt());
                return;
            case "v:sb":
                height = UnitConverter4.dosq(d.ParseInt());
                return;
            case "v:z-order":
                shape.ZOrder = d.ParseInt();
                // BehindText is derived from the z-order value just stored.
                shape.BehindText = IsBehindText(shape.ZOrder);
                return;
            // These five names each set attribute 462 to a different DashStyle; the last one read
            // wins.
            case "v:j":
                GetAttributes().eekw(462, DashStyle.Solid);
                return;
            case "v:l3d":
                GetAttributes().eekw(462, DashStyle.ShortDashDot);
                return;
            case "v:ad":
                GetAttributes().eekw(462, DashStyle.ShortDashDotDot);
                return;
            case "v:adsf":
                GetAttributes().eekw(462, DashStyle.ShortDash);
                return;
            case "v:press":
                GetAttributes().eekw(462, DashStyle.Dot);
                return;
            case "v:ruoo":
                GetAttributes().eekw(443, true);
                return;
            // Color components are kept separately and combined only in FinalizeShape.
            case "v:o":
                lineRed = d.ParseInt();
                return;
            case "v:mo":
                lineGreen = d.ParseInt();
                return;
            case "v:rsa":
                lineBlue = d.ParseInt();
                return;
            case "v:du":
                fillRed = d.ParseInt();
                return;
            case "v:lfp":
                fillGreen = d.ParseInt();
                return;
            case "v:shsh":
                fillBlue = d.ParseInt();
                return;
            case "a:x":
                GetAttributes().eekw(459, UnitConverter4.dosa(d.ParseInt()));
                return;
            case "v:bk":
                GetAttributes().eekw(508, false);
                return;
            case "v:pc":
                // Only the five type names set isSupportedShape; without one of them the shape is
                // removed when the polyline element ends.
                GetAttributes().eekw(4155, ShapeType.Line);
                isSupportedShape = true;
                return;
            case "v:ugv":
                GetAttributes().eekw(4155, ShapeType.Rectangle);
                isSupportedShape = true;
                return;
            case "v:on-e":
                GetAttributes().eekw(4155, ShapeType.RoundRectangle);
                isSupportedShape = true;
                return;
            case "v:Of":
                GetAttributes().eekw(4155, ShapeType.Ellipse);
                isSupportedShape = true;
                return;
            case "v:rpk":
                GetAttributes().eekw(4155, ShapeType.TextBox);
                isSupportedShape = true;
                return;
        }
        ApplyRelativePosition(d);
    }

    internal override ChildHandler BeginShapeElement(ChildContext d)
    {
        // Returning this keeps text elements inside this reader, where the text-mode branches
        // apply.
        if (d.ebmc() == CompatMode.mlPlText)
        {
            return this;
        }
        return base.BeginShapeElement(d);
    }

    private void ResetTextInsets()
    {
        // Clears attribute 443 and zeroes attributes 129 to 132.
        GetAttributes().eekw(443, false);
        GetAttributes().eekw(129, 0);
        GetAttributes().eekw(131, 0);
        GetAttributes().eekw(130, 0);
        GetAttributes().eekw(132, 0);
    }

    private void ApplyShapeDefaults()
    {
        GetAttributes().eekw(443, false);
        GetAttributes().eekw(954, true);
    }

    private void ApplyRelativePosition(ValueBuffer d)
    {
        // A name is tried as a horizontal position first and then as a vertical one. int.MinValue
        // means no match, and a name matching neither is ignored.
        int b = PositionMapper.dnhm(d.GetAsString());
        if (b != int.MinValue)
        {
            shape.RelativeHorizontalPosition = (RelativeHorizontalPosition)b;
            return;
        }
        b = PositionMapper.dnhn(d.GetAsString());
        if (b != int.MinValue)
        {
            shape.RelativeVerticalPosition = (RelativeVerticalPosition)b;
        }
    }

    /// <summary>
    /// Negative sizes are normalized; for example, top 100 and height -40 give Top 60, height 40
    /// and a vertical flip.
    /// </summary>
    private void ApplyBounds()
    {
        if (height < 0.0)
        {
            shape.Top = top + height;
            shape.feuc(-height);
            GetAttributes().eekw(4096, FlipOrientation.Vertical);
        }
        else
        {
            shape.Top = top;
            shape.feuc(height);
        }
        if (width < 0.0)
        {
            shape.Left = left + width;
            shape.feub(-width);
            GetAttributes().eekw(4096, FlipOrientation.Horizontal);
        }
        else
        {
            shape.Left = left;
            shape.feub(width);
        }
        // When both sizes are negative, Both replaces the Horizontal flip set just before.
        if (width < 0.0 && height < 0.0)
        {
            GetAttributes().eekw(4096, FlipOrientation.Both);
        }
    }

    private void FinalizeShape()
    {
        ApplyBounds();
        GetAttributes().eekw(448, ColorValue.azgv(lineRed, lineGreen, lineBlue));
        // Fill color is applied only when attribute 443 exists and is true. The "v:ruoo" name sets
        // it, while ResetTextInsets and ApplyShapeDefaults set it false.
        if (GetAttributes().bedm(443) && (bool)GetAttributes()[443])
        {
            GetAttributes().eekw(385, ColorValue.azgv(fillRed, fillGreen, fillBlue));
        }
    }

    private static bool IsBehindText(int d)
    {
        // For example, 0 gives true because bit 8192 is clear, 8192 gives false, and -30000 gives
        // true through the first bound.
        return d <= -24577 || d >= 31682 || (d & 8192) == 0;
    }

    private ShapeAttributes GetAttributes()
    {
        return shape.fevz();
    }
}
