/*
 * Writes a list of image effect elements as XML. WriteAll switches on each element's kind, casts
 * the element to its node type and calls that kind's writer, in list order. Each writer opens an
 * element named from the string table, adds attributes or child content and closes it; kinds
 * without data write an empty element. Writers that format numbers read the export mode from the
 * attribute writer and pass a rounded flag to AngleConverter. AlphaModulate recurses into WriteAll
 * for its nested effects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

internal static class NodeWriter
{
    /// <summary>
    /// An element whose kind has no case throws ArgumentException, which stops the walk after the
    /// earlier elements have already been written.
    /// </summary>
    internal static void WriteAll(System.Collections.Generic.IList<LayoutElement> elements, AttributeWriter2 writer)
    {
        foreach (LayoutElement element in elements)
        {
            switch (element.Kind())
            {
            case NodeKind6.AlphaBiLevel:
                {
                    WriteAlphaBiLevel((NumericValue2)(object)element, writer);
                    break;
                }
            case NodeKind6.AlphaCeiling:
                {
                    WriteAlphaCeiling(writer);
                    break;
                }
            case NodeKind6.AlphaFloor:
                {
                    WriteAlphaFloor(writer);
                    break;
                }
            case NodeKind6.AlphaInverse:
                {
                    WriteAlphaInverse((RecordHolder)(object)element, writer);
                    break;
                }
            case NodeKind6.AlphaModulate:
                {
                    WriteAlphaModulate((EffectContainer)(object)element, writer);
                    break;
                }
            case NodeKind6.AlphaModulateFixed:
                {
                    WriteAlphaModulateFixed((DoubleValueNode)(object)element, writer);
                    break;
                }
            case NodeKind6.AlphaOutset:
                {
                    WriteAlphaOutset((OutsetEffect)(object)element, writer);
                    break;
                }
            case NodeKind6.BiLevel:
                {
                    WriteBiLevel((ScalarNode)(object)element, writer);
                    break;
                }
            case NodeKind6.Blur:
                {
                    WriteRange((ValueSlot)(object)element, writer);
                    break;
                }
            case NodeKind6.ColorChange:
                {
                    WriteColorChange((ColorChangeNode)(object)element, writer);
                    break;
                }
            case NodeKind6.ColorReplace:
                {
                    WriteColorReplace((ObjectHolder)(object)element, writer);
                    break;
                }
            case NodeKind6.Duotone:
                {
                    WriteDuotone((LinkedPair)(object)element, writer);
                    break;
                }
            case NodeKind6.Fill:
                {
                    WriteField((FillEffectNode)(object)element, writer);
                    break;
                }
            case NodeKind6.Grayscale:
                {
                    WriteGrayscale(writer);
                    break;
                }
            case NodeKind6.Hsl:
                {
                    WriteHsl((PositionedItem)(object)element, writer);
                    break;
                }
            case NodeKind6.Luminance:
                {
                    WriteLuminance((LuminanceNode)(object)element, writer);
                    break;
                }
            case NodeKind6.Tint:
                {
                    WriteTint((TintNode)(object)element, writer);
                    break;
                }
            default:
                {
                    throw new System.ArgumentException(StringTable.Get(1247589600));
                }
            }
        }
    }
    /// <summary>
    /// Writes one attribute holding the effect's number, formatted with rounding when the export
    /// mode is Rounded.
    /// </summary>
    private static void WriteAlphaBiLevel(NumericValue2 effect, AttributeWriter2 writer)
    {
        bool rounded = writer.GetWarningInfo() == ExportMode3.Rounded;
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247589574));
        xml.WriteAttribute(StringTable.Get(1247597602), AngleConverter.Format(effect.Number(), rounded));
        xml.WriteEndElement(StringTable.Get(1247589574));
    }
    /// <summary>
    /// Ceiling, floor and grayscale carry no data, so each of them writes a single empty element.
    /// </summary>
    private static void WriteAlphaCeiling(AttributeWriter2 writer)
    {
        writer.GetSettings().WriteEmptyElement(StringTable.Get(1247589545));
    }
    private static void WriteAlphaFloor(AttributeWriter2 writer)
    {
        writer.GetSettings().WriteEmptyElement(StringTable.Get(1247589532));
    }
    /// <summary>
    /// Wraps the record's chart element, written by ChartXmlWriter3, in one start and end element.
    /// </summary>
    private static void WriteAlphaInverse(RecordHolder effect, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247589505));
        ChartXmlWriter3.WriteChartElement(effect.GetRecord(), writer);
        xml.WriteEndElement(StringTable.Get(1247589505));
    }
    /// <summary>
    /// Nests two elements and writes the contained effects inside them through WriteAll, so nested
    /// effect lists of any depth are handled the same way; the end elements close in reverse order.
    /// </summary>
    private static void WriteAlphaModulate(EffectContainer effect, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247589488));
        xml.WriteStartElement(StringTable.Get(1247589479));
        WriteAll(effect.GetEffects(), writer);
        xml.WriteEndElement(StringTable.Get(1247589479));
        xml.WriteEndElement(StringTable.Get(1247589488));
    }
    /// <summary>
    /// In rounded mode the amount is first rounded to two decimals away from zero, so 0.125 becomes
    /// 0.13 and -0.125 becomes -0.13; otherwise the raw value goes to AngleConverter with the flag
    /// false.
    /// </summary>
    private static void WriteAlphaModulateFixed(DoubleValueNode effect, AttributeWriter2 writer)
    {
        bool rounded = writer.GetWarningInfo() == ExportMode3.Rounded;
        double amount = effect.Value();
        if (rounded)
        {
            amount = System.Math.Round(amount, 2, System.MidpointRounding.AwayFromZero);
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247589458));
        xml.WriteAttribute(StringTable.Get(1247597635), AngleConverter.Format(amount, rounded));
        xml.WriteEndElement(StringTable.Get(1247589458));
    }
    /// <summary>
    /// Writes the radius as one attribute, using the same rounding rule as the other numeric
    /// writers.
    /// </summary>
    private static void WriteAlphaOutset(OutsetEffect effect, AttributeWriter2 writer)
    {
        bool rounded = writer.GetWarningInfo() == ExportMode3.Rounded;
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247589446));
        xml.WriteAttribute(StringTable.Get(1247024265), AngleConverter.Format(effect.Radius(), rounded));
        xml.WriteEndElement(StringTable.Get(1247589446));
    }
    /// <summary>
    /// Uses the same attribute name as WriteAlphaBiLevel and writes the node's amount.
    /// </summary>
    private static void WriteBiLevel(ScalarNode effect, AttributeWriter2 writer)
    {
        bool rounded = writer.GetWarningInfo() == ExportMode3.Rounded;
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247589428));
        xml.WriteAttribute(StringTable.Get(1247597602), AngleConverter.Format(effect.GetAmount(), rounded));
        xml.WriteEndElement(StringTable.Get(1247589428));
    }
    /// <summary>
    /// Internal so it can be called from outside this class. Writes the radius through
    /// WriteValueAttribute and the grow flag as a boolean attribute, with no rounding.
    /// </summary>
    internal static void WriteRange(ValueSlot effect, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247589412));
        xml.WriteValueAttribute(StringTable.Get(1247136448), effect.Radius());
        xml.WriteBoolAttribute(StringTable.Get(1247597597), effect.Grow());
        xml.WriteEndElement(StringTable.Get(1247589412));
    }
    /// <summary>
    /// The use-alpha attribute is written only when the flag is false, so a true flag is left
    /// implicit. The from and to colors follow, in that order, each wrapped in its own element.
    /// </summary>
    private static void WriteColorChange(ColorChangeNode effect, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247589399));
        if (!effect.UseAlpha())
        {
            xml.WriteBoolAttribute(StringTable.Get(1247597578), effect.UseAlpha());
        }
        xml.WriteStartElement(StringTable.Get(1247589381));
        ChartXmlWriter3.WriteChartElement(effect.From(), writer);
        xml.WriteEndElement(StringTable.Get(1247589381));
        xml.WriteStartElement(StringTable.Get(1247587317));
        ChartXmlWriter3.WriteChartElement(effect.To(), writer);
        xml.WriteEndElement(StringTable.Get(1247587317));
        xml.WriteEndElement(StringTable.Get(1247589399));
    }
    /// <summary>
    /// Wraps the payload's chart element in one element.
    /// </summary>
    private static void WriteColorReplace(ObjectHolder effect, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247587303));
        ChartXmlWriter3.WriteChartElement(effect.Payload(), writer);
        xml.WriteEndElement(StringTable.Get(1247587303));
    }
    /// <summary>
    /// Writes the lower bound before the upper bound inside one element, and the output keeps that
    /// order.
    /// </summary>
    private static void WriteDuotone(LinkedPair effect, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247587287));
        ChartXmlWriter3.WriteChartElement(effect.LowerBound(), writer);
        ChartXmlWriter3.WriteChartElement(effect.UpperBound(), writer);
        xml.WriteEndElement(StringTable.Get(1247587287));
    }
    /// <summary>
    /// Internal so it can be called from outside this class. Writes the fill type as an attribute,
    /// then writes the fill node through DocumentXmlWriter2 with its last argument false.
    /// </summary>
    internal static void WriteField(FillEffectNode effect, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247587271));
        xml.WriteAttribute(StringTable.Get(1247597625), DrawingEnumConverter.FormatFillType(effect.GetFillType()));
        DocumentXmlWriter2.WriteNode(effect.GetFill(), writer, false);
        xml.WriteEndElement(StringTable.Get(1247587271));
    }
    private static void WriteGrayscale(AttributeWriter2 writer)
    {
        writer.GetSettings().WriteEmptyElement(StringTable.Get(1247587243));
    }
    /// <summary>
    /// Writes the box value unformatted and formats the width and height through AngleConverter, so
    /// only the last two attributes depend on rounded mode.
    /// </summary>
    private static void WriteHsl(PositionedItem effect, AttributeWriter2 writer)
    {
        bool rounded = writer.GetWarningInfo() == ExportMode3.Rounded;
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247587227));
        xml.WriteValueAttribute(StringTable.Get(1247600510), effect.Box().Value());
        xml.WriteAttribute(StringTable.Get(1247260186), AngleConverter.Format(effect.Width(), rounded));
        xml.WriteAttribute(StringTable.Get(1247260132), AngleConverter.Format(effect.Height(), rounded));
        xml.WriteEndElement(StringTable.Get(1247587227));
    }
    /// <summary>
    /// Brightness and contrast are mapped with value * 2 - 1, so 0.75 becomes 0.5 and 0.5 becomes
    /// 0. Each attribute is written only when its mapped value, passed through
    /// AngleConverter.ToFixed and rounded, is non-zero, so a stored 0.5 leaves its attribute out.
    /// </summary>
    private static void WriteLuminance(LuminanceNode effect, AttributeWriter2 writer)
    {
        bool rounded = writer.GetWarningInfo() == ExportMode3.Rounded;
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247587223));
        double brightness = effect.Brightness() * 2d - 1d;
        if (MathUtil.Round(AngleConverter.ToFixed(brightness)) != 0)
        {
            xml.WriteAttribute(StringTable.Get(1247595486), AngleConverter.Format(brightness, rounded));
        }
        double contrast = effect.Contrast() * 2d - 1d;
        if (MathUtil.Round(AngleConverter.ToFixed(contrast)) != 0)
        {
            xml.WriteAttribute(StringTable.Get(1247595501), AngleConverter.Format(contrast, rounded));
        }
        xml.WriteEndElement(StringTable.Get(1247587223));
    }
    /// <summary>
    /// Writes the hue and amount as two formatted attributes. Their names are the same as
    /// AlphaModulateFixed's attribute and the Hsl writer's first attribute.
    /// </summary>
    private static void WriteTint(TintNode effect, AttributeWriter2 writer)
    {
        bool rounded = writer.GetWarningInfo() == ExportMode3.Rounded;
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(StringTable.Get(1247587203));
        xml.WriteAttribute(StringTable.Get(1247597635), AngleConverter.Format(effect.Hue(), rounded));
        xml.WriteAttribute(StringTable.Get(1247600510), AngleConverter.Format(effect.Amount(), rounded));
        xml.WriteEndElement(StringTable.Get(1247587203));
    }
}
