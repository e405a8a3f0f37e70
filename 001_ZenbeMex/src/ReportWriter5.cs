/*
 * Writes a list of drawing effects as XML through the writer's ElementWriter4. The public entry
 * writes an enclosing element, then dispatches each effect by its kind to a typed overload that
 * writes that effect. All element and attribute names come from StringTable. The glow,
 * outer-shadow and reflection overloads build their names from a primary or secondary prefix
 * chosen by isPrimary, and effects nested in the list always use the secondary one. Angles and
 * scales go through AngleConverter, with strict formatting when the writer's export mode is
 * Strict.
 */
using System;

internal static class ReportWriter5
{
    internal static void WriteElement(Element2 effects, AttributeWriter2 writer, bool writeEmpty)
    {
        // When writeEmpty is false, a null or empty list produces no output. When writeEmpty is
        // true, the enclosing element is written even for null, with no attributes or children.
        if (!writeEmpty)
        {
            if (effects == null)
                return;
            if (effects.IsEmpty())
                return;
        }

        ElementWriter4 xml = writer.GetSettings();
        // There are two alternative element names. The second is used only when the list has
        // container attributes, and the same test decides whether the name and container-type
        // attributes follow.
        string elementName = StringTable.GetString(1247587475);
        if (effects != null && effects.HasContainerAttributes())
            elementName = StringTable.GetString(1247587457);

        xml.WriteStart(elementName);
        if (effects != null && effects.HasContainerAttributes())
        {
            xml.WriteAttributeString(StringTable.GetString(1247144043), effects.GetName());
            xml.WriteAttribute(StringTable.GetString(1247136171),
                DrawingEnumConverter.FormatRelativeHorizontalPosition(effects.GetContainerType()),
                StringTable.GetString(1247251449));
        }

        if (effects != null)
        {
            foreach (ItemBase2 effect in effects)
                WriteElement(effect, writer);
        }

        xml.WriteEnd(elementName);
    }

    private static void WriteElement(ItemBase2 effect, AttributeWriter2 writer)
    {
        // Each kind maps to one concrete type. The cast through object throws InvalidCastException
        // if an effect's runtime type does not match its kind, and an unlisted kind throws
        // ArgumentException.
        switch (effect.Kind())
        {
            case EffectKindEnum.FillOverlay:
                WriteElement((ItemState)(object)effect, writer);
                return;
            case EffectKindEnum.Blur:
                WriteElement((AttributeSet)(object)effect, writer);
                return;
            // Nested glow, outer-shadow and reflection effects pass isPrimary false, so their
            // names use the secondary prefix.
            case EffectKindEnum.Glow:
                WriteElement((ExpressionSource)(object)effect, writer, false);
                return;
            case EffectKindEnum.InnerShadow:
                WriteElement((FormulaElement)(object)effect, writer);
                return;
            case EffectKindEnum.OuterShadow:
                WriteElement((ShadowEffect)(object)effect, writer, false);
                return;
            case EffectKindEnum.PresetShadow:
                WriteElement((ShadowEffect2)(object)effect, writer);
                return;
            case EffectKindEnum.Reflection:
                WriteElement((ShadowFormat)(object)effect, writer, false);
                return;
            case EffectKindEnum.SoftEdge:
                WriteElement((ValueElement)(object)effect, writer);
                return;
            default:
                throw new ArgumentException(StringTable.GetString(1247587447));
        }
    }

    private static void WriteElement(ValueElement effect, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        string elementName = StringTable.GetString(1247587407);
        xml.WriteStart(elementName);
        xml.WriteAttribute(StringTable.GetString(1247136448), effect.GetRadius());
        xml.WriteEnd(elementName);
    }

    internal static void WriteElement(ShadowFormat reflection, AttributeWriter2 writer, bool isPrimary)
    {
        // The element name is a format string filled with the prefix. Each attribute name is the
        // prefix joined to a base name by FormatMessage.
        string prefix = isPrimary ? StringTable.GetString(1247252396) : StringTable.GetString(1247024265);
        string elementName = string.Format(StringTable.GetString(1247587390), prefix);
        bool isStrict = writer.GetWarningInfo() == ExportMode3.Strict;
        ElementWriter4 xml = writer.GetSettings();

        xml.WriteStart(elementName);
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247596109)), reflection.Offset());
        xml.WriteAttributeString(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247596064)), AngleConverter.Format(reflection.SkewY(), isStrict));
        xml.WriteAttributeString(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247596062)), AngleConverter.Format(reflection.Blur(), isStrict));
        xml.WriteAttributeString(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247596042)), AngleConverter.Format(reflection.SkewX(), isStrict));
        xml.WriteAttributeString(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247596039)), AngleConverter.Format(reflection.Opacity(), isStrict));
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247257091)), reflection.Spread());
        // Center, extent, origin and anchor are written as doubles without rounding.
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247079222)), reflection.Center().ToDouble());
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247596086)), reflection.Extent().ToDouble());
        xml.WriteAttributeString(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247250656)), AngleConverter.Format(reflection.ScaleX(), isStrict));
        xml.WriteAttributeString(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247250655)), AngleConverter.Format(reflection.ScaleY(), isStrict));
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247596095)), reflection.Origin().ToDouble());
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247134244)), reflection.Anchor().ToDouble());
        xml.WriteAttributeString(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247250627)), DrawingEnumConverter.FormatShapeOutline(reflection.Style()));
        // The visibility attribute is written only when it is false, so a visible reflection omits
        // it.
        if (!reflection.IsVisible())
            xml.WriteAttributeBool(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247595035)), reflection.IsVisible());
        xml.WriteEnd(elementName);
    }

    private static void WriteElement(ShadowEffect2 shadow, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStart(StringTable.GetString(1247587361));
        xml.WriteAttributeString(StringTable.GetString(1247248637), DrawingEnumConverter.FormatShapeThreeD(shadow.PresetIndex()));
        xml.WriteAttribute(StringTable.GetString(1247257091), shadow.Blur());
        // Math.Round with zero digits uses banker's rounding, so a distance of 2.5 is written as 2
        // and 3.5 as 4.
        xml.WriteAttribute(StringTable.GetString(1247079222), Math.Round(shadow.Distance().ToDouble(), 0));
        // The fill is written as a nested child before the same string-table entry closes the
        // element.
        ChartXmlWriter3.WriteChartElement(shadow.FillFormat(), writer);
        xml.WriteEnd(StringTable.GetString(1247587361));
    }

    internal static void WriteElement(ShadowEffect shadow, AttributeWriter2 writer, bool isPrimary)
    {
        string prefix = isPrimary ? StringTable.GetString(1247252396) : StringTable.GetString(1247024265);
        // Unlike the other prefixed writers, this element name is picked from two fixed entries
        // rather than formatted from the prefix.
        string elementName = isPrimary ? StringTable.GetString(1247587334) : StringTable.GetString(1247587344);
        bool isStrict = writer.GetWarningInfo() == ExportMode3.Strict;
        ElementWriter4 xml = writer.GetSettings();

        xml.WriteStart(elementName);
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247596109)), shadow.Distance());
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247257091)), shadow.Blur());
        // The angle and both offsets are rounded to whole numbers, while distance and blur are
        // written as returned.
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247079222)), Math.Round(shadow.Angle().ToDouble(), 0));
        xml.WriteAttributeString(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247250656)), AngleConverter.Format(shadow.ScaleX(), isStrict));
        xml.WriteAttributeString(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247250655)), AngleConverter.Format(shadow.ScaleY(), isStrict));
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247596095)), Math.Round(shadow.HorizontalOffset().ToDouble(), 0));
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247134244)), Math.Round(shadow.VerticalOffset().ToDouble(), 0));
        xml.WriteAttributeString(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247250627)), DrawingEnumConverter.FormatShapeOutline(shadow.Alignment()));
        // The rotation flag is written only when the shadow does not rotate with its shape.
        if (!shadow.RotatesWithShape())
            xml.WriteAttributeBool(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247595035)), shadow.RotatesWithShape());
        // The colour is written as a child whose name uses the same prefix.
        ChartXmlWriter3.WriteNamedChartElement(prefix, shadow.ColorFormat(), writer);
        xml.WriteEnd(elementName);
    }

    private static void WriteElement(AttributeSet effect, AttributeWriter2 writer)
    {
        // Blur effects open no element here; NodeWriter writes their attribute collection
        // directly.
        NodeWriter.WriteAll(effect.GetAttributes(), writer);
    }

    private static void WriteElement(FormulaElement shadow, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStart(StringTable.GetString(1247585269));
        xml.WriteAttribute(StringTable.GetString(1247596109), shadow.GetDistance());
        xml.WriteAttribute(StringTable.GetString(1247257091), shadow.GetBlur());
        // The direction is converted to a double but not rounded, unlike the angles in the preset
        // and outer-shadow writers.
        xml.WriteAttribute(StringTable.GetString(1247079222), shadow.GetDirection().ToDouble());
        ChartXmlWriter3.WriteChartElement(shadow.ColorFormat(), writer);
        xml.WriteEnd(StringTable.GetString(1247585269));
    }

    internal static void WriteElement(ExpressionSource glow, AttributeWriter2 writer, bool isPrimary)
    {
        string prefix = isPrimary ? StringTable.GetString(1247252396) : StringTable.GetString(1247024265);
        string elementName = string.Format(StringTable.GetString(1247585243), prefix);
        ElementWriter4 xml = writer.GetSettings();

        xml.WriteStart(elementName);
        // Glow writes only a radius attribute and a colour child whose name uses the prefix.
        xml.WriteAttribute(ErrorMessages3.FormatMessage(prefix, StringTable.GetString(1247136448)), glow.GetRadius());
        ChartXmlWriter3.WriteNamedChartElement(prefix, glow.ColorFormat(), writer);
        xml.WriteEnd(elementName);
    }

    private static void WriteElement(ItemState effect, AttributeWriter2 writer)
    {
        // Fill-overlay effects also open no element here and pass their stored content to
        // NodeWriter.WriteRange.
        NodeWriter.WriteRange(effect.Store(), writer);
    }
}
