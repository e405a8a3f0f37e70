/// <summary>
/// Base for handlers of DrawStringRecord. Process loads the region, brush and optional path named
/// by the record into the render state. It then rescales the state's current region font to the
/// state's page unit and passes everything to the subclass's DrawString. ScaleFont picks one of
/// three formulas from the font unit and the page unit, and ConvertToUnit converts between units
/// through inches.
/// </summary>
internal abstract class UnitScaledRecordReader : DelegatingRecordVisitor {
    protected abstract void DrawString(DrawStringRecord record, FloatRect layout, TextFont font, RenderState3 path, RenderState11 state);
    public override void Process(PacketHeader3 header, RenderState11 state) {
        DrawStringRecord record = (DrawStringRecord)header;
        state.LoadRegion(record.GetLayoutMode());
        state.LoadBrush(record.GetPositionX(), record.GetShowBorder());
        RenderState3 path = null;
        // A value of -1 means no path, and DrawString then receives null.
        if (record.GetPositionY() != -1) {
            state.LoadPath(record.GetPositionY());
            path = state.GetPath();
        }
        FloatRect layout = record.GetFont().GetRectangle();
        // The font is taken from the state after LoadRegion, not from the record itself.
        TextFont font = ScaleFont(state.GetRegion(), state, header.Context());
        DrawString(record, layout, font, path, state);
    }
    private TextFont ScaleFont(TextFont font, RenderState11 state, DocumentObjectStore store) {
        double size;
        // These comparisons rely on enum ordering. Example: a 12 px font at 192 DPI with a
        // non-pixel page unit becomes 12 × 192/96 = 24.
        if (font.GetUnit() <= UnitKind.Pixel) {
            if (state.GetUnitType() <= MeasurementUnit.UnitTypePixel) {
                size = font.GetSize();
            } else {
                size = font.GetSize() * (store.GetFirstObject().GetDpi() / 96f);
            }
        } else if (font.GetUnit() <= UnitKind.Point && state.GetUnitType() == MeasurementUnit.UnitTypeDisplay) {
            size = font.GetSize() * state.GetScale() * 96f / 72f;
        } else {
            // Example: size 10, scale 2 and 96 DPI give 5. That value is converted from the font
            // unit to the page unit, then treated as pixels and converted to the page unit again.
            float scaled = font.GetSize() / state.GetScale() * (store.GetFirstObject().GetDpi() / 96f);
            size = ConvertToUnit(font.GetUnit(), (UnitKind)state.GetUnitType(), scaled);
            size = ConvertToUnit(UnitKind.Pixel, (UnitKind)state.GetUnitType(), size);
        }
        // A display page unit is turned into pixel for the new font; any other page unit is passed
        // through as is.
        return FontFactory.CreateFont(font.GetFamily().GetName(), (float)size, font.GetStyle(), (UnitKind)(state.GetUnitType() == MeasurementUnit.UnitTypeDisplay ? MeasurementUnit.UnitTypePixel : state.GetUnitType()));
    }
    /// <summary>
    /// Multiplies by toUnit's count per inch, then divides by fromUnit's count per inch. World,
    /// Display and Pixel count 96, Point 72, Document 300 and Millimeter 25.4. Example: 12 from
    /// Point to Pixel gives 12 × 96 / 72 = 16. Inch skips its own step.
    /// </summary>
    public static double ConvertToUnit(UnitKind fromUnit, UnitKind toUnit, double value) {
        double result = value;
        switch (toUnit) {
        // An unlisted toUnit reaches the final throw; an unlisted fromUnit throws inside the
        // nested switch.
        default:
            break;
        case UnitKind.World:
        case UnitKind.Display:
        case UnitKind.Pixel:
            result *= 96d;
            goto case UnitKind.Inch;
        case UnitKind.Point:
            result *= 72d;
            goto case UnitKind.Inch;
        case UnitKind.Document:
            result *= 300d;
            goto case UnitKind.Inch;
        case UnitKind.Millimeter:
            // 25.4 as stored in a float, widened to double.
            result *= 25.399999618530273d;
            goto case UnitKind.Inch;
        case UnitKind.Inch:
            switch (fromUnit) {
            case UnitKind.World:
            case UnitKind.Display:
            case UnitKind.Pixel:
                result /= 96d;
                goto case UnitKind.Inch;
            case UnitKind.Point:
                result /= 72d;
                goto case UnitKind.Inch;
            case UnitKind.Document:
                result /= 300d;
                goto case UnitKind.Inch;
            case UnitKind.Millimeter:
                result /= 25.399999618530273d;
                goto case UnitKind.Inch;
            default:
                throw new System.ArgumentException(ResourceStrings2.GetString(-922808349));
            case UnitKind.Inch:
                return result;
            }
        }
        throw new System.ArgumentException(ResourceStrings2.GetString(-922808827));
    }
}
