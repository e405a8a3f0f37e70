/*
 * Writes a container node and its child shape data as nested elements through the context's
 * element writer. WriteElement picks the outer element name and adds name and type attributes when
 * the container has properties. It then hands each child to WriteChild, which switches on the
 * child's kind and calls the writer for that kind. Several writers take a flag that chooses
 * between two name prefixes; WriteChild passes false, so nested entries use the second prefix.
 * Fill and color data go to ChartXmlWriter.WriteChart while the element is still open.
 */
using System;

internal static class DocumentElementWriter
{
    /// <summary>
    /// When force is false, a null or empty container produces no output. When force is true, a
    /// null container still yields an empty element under the default name, with no attributes and
    /// no children.
    /// </summary>
    internal static void WriteElement(ContainerNode container, IDocumentContext2 context, bool force)
    {
        if (!force && (container == null || container.IsEmpty()))
        {
            return;
        }

        ElementWriter3 writer = context.GetLoader();
        // The default name is replaced only when the container carries properties, and the same
        // test later gates the attributes, so the element name and its attributes stay in step.
        string elementName = StringTable2.Lookup(-2076341753);
        if (container != null && container.HasProperties())
        {
            elementName = StringTable2.Lookup(-2076341707);
        }

        writer.StartElement(elementName);
        if (container != null && container.HasProperties())
        {
            writer.WriteAttributeString(StringTable2.Lookup(-2076914704), container.GetName());
            writer.WriteAttribute(StringTable2.Lookup(-2076907344), DrawingEnumMaps.FormatCzo(container.GetContainerType()), StringTable2.Lookup(-2076789287));
        }

        if (container != null)
        {
            // Children are written in enumeration order, each one nested inside the open element
            // before it is closed.
            foreach (ChildShapeData item in container)
            {
                DocumentElementWriter.WriteChild(item, context);
            }
        }

        // EndElement gets the same name that was passed to StartElement, so the pair matches
        // whichever of the two names was chosen above.
        writer.EndElement(elementName);
    }

    private static void WriteChild(ChildShapeData child, IDocumentContext2 context)
    {
        // Each kind maps to one writer and a cast to its concrete type. A kind with no case throws
        // ArgumentException, so a new NodeKind7 value needs its own case here.
        switch (child.Kind())
        {
            case NodeKind7.Styled:
                DocumentElementWriter.WriteStyledElement((StyledElement)child, context);
                break;
            case NodeKind7.Glow:
                DocumentElementWriter.WriteShadowFormat2((ShadowFormat2)child, context);
                break;
            case NodeKind7.PresetShadow:
                DocumentElementWriter.WriteShadowEffect((ShadowEffect)child, context);
                break;
            case NodeKind7.Amount:
                DocumentElementWriter.WriteAmount((AmountRecord)child, context);
                break;
            case NodeKind7.Wrapper:
                DocumentElementWriter.WriteWrapper((WrapperNode2)child, context);
                break;
            case NodeKind7.Option:
                DocumentElementWriter.WriteOption((OptionNode)child, context, false);
                break;
            case NodeKind7.Shadow:
                DocumentElementWriter.WriteTableField((ShadowFormat)child, context, false);
                break;
            case NodeKind7.ShapeStyle:
                DocumentElementWriter.WriteMailMergeField((ShapeStyle)child, context, false);
                break;
            default:
                throw new System.ArgumentException(StringTable2.Lookup(-2076341669));
        }
    }

    private static void WriteAmount(AmountRecord record, IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        string elementName = StringTable2.Lookup(-2076341645);
        writer.StartElement(elementName);
        writer.WriteAttribute(StringTable2.Lookup(-2076907123), record.Amount());
        writer.EndElement(elementName);
    }

    internal static void WriteMailMergeField(ShapeStyle style, IDocumentContext2 context, bool usePrimaryPrefix)
    {
        string prefix = (usePrimaryPrefix ? StringTable2.Lookup(-2076792820) : StringTable2.Lookup(-2076887082));
        string elementName = string.Format(StringTable2.Lookup(-2076341662), prefix);
        // isStrict is computed once and passed to every NumberFormatter2.Format call below, so all
        // string-formatted numbers in this element follow the same compatibility mode.
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        ElementWriter3 writer = context.GetLoader();
        writer.StartElement(elementName);
        // Each attribute name is the chosen prefix combined with a local name, so the same local
        // names come out under either prefix.
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076317583)), style.GetLeftMargin());
        writer.WriteAttributeString(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076317548)), NumberFormatter2.Format(style.GetZoomY(), isStrict));
        writer.WriteAttributeString(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076317566)), NumberFormatter2.Format(style.GetBottomMargin(), isStrict));
        writer.WriteAttributeString(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076317506)), NumberFormatter2.Format(style.GetRightMargin(), isStrict));
        writer.WriteAttributeString(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076317525)), NumberFormatter2.Format(style.GetFactor(), isStrict));
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076799069)), style.GetTopMargin());
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076849706)), style.GetOffset().ToDouble());
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076317542)), style.GetExtent().ToDouble());
        writer.WriteAttributeString(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076789056)), NumberFormatter2.Format(style.GetWeight(), isStrict));
        writer.WriteAttributeString(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076788993)), NumberFormatter2.Format(style.GetZoomX(), isStrict));
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076317597)), style.GetScale().ToDouble());
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076909535)), style.GetSkew().ToDouble());
        writer.WriteAttributeString(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076789021)), DrawingEnumMaps.FormatShapeFillKind(style.GetUnit()));
        // The enabled flag is written only when it is false; a true value produces no attribute at
        // all.
        if (!style.IsEnabled())
        {
            writer.WriteBoolAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076314481)), style.IsEnabled());
        }

        writer.EndElement(elementName);
    }

    private static void WriteShadowEffect(ShadowEffect effect, IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.StartElement(StringTable2.Lookup(-2076341611));
        writer.WriteAttributeString(StringTable2.Lookup(-2076791075), DrawingEnumMaps.FormatCharacterSpacing(effect.Preset()));
        writer.WriteAttribute(StringTable2.Lookup(-2076799069), effect.BlurRadius());
        // Math.Round with zero digits rounds half to even, so a distance of 2.5 is written as 2
        // and a distance of 3.5 as 4.
        writer.WriteAttribute(StringTable2.Lookup(-2076849706), System.Math.Round(effect.Distance().ToDouble(), 0));
        // The fill is written before EndElement, so it becomes a child of this element.
        ChartXmlWriter.WriteChart(effect.FillFormat(), context);
        writer.EndElement(StringTable2.Lookup(-2076341611));
    }

    internal static void WriteTableField(ShadowFormat shadow, IDocumentContext2 context, bool usePrimaryPrefix)
    {
        string prefix = (usePrimaryPrefix ? StringTable2.Lookup(-2076792820) : StringTable2.Lookup(-2076887082));
        // Unlike WriteMailMergeField, this method picks the element name from two fixed strings
        // using the same flag, instead of formatting the prefix into a pattern.
        string elementName = (usePrimaryPrefix ? StringTable2.Lookup(-2076341590) : StringTable2.Lookup(-2076341628));
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        ElementWriter3 writer = context.GetLoader();
        writer.StartElement(elementName);
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076317583)), shadow.GetDistance());
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076799069)), shadow.GetAngle());
        // Offsets and blur radius are rounded to whole numbers, half to even as in
        // WriteShadowEffect. The two scale values instead go through NumberFormatter2 as strings.
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076849706)), System.Math.Round(shadow.GetOffsetX().ToDouble(), 0));
        writer.WriteAttributeString(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076789056)), NumberFormatter2.Format(shadow.GetScaleX(), isStrict));
        writer.WriteAttributeString(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076788993)), NumberFormatter2.Format(shadow.GetScaleY(), isStrict));
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076317597)), System.Math.Round(shadow.GetOffsetY().ToDouble(), 0));
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076909535)), System.Math.Round(shadow.GetBlurRadius().ToDouble(), 0));
        writer.WriteAttributeString(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076789021)), DrawingEnumMaps.FormatShapeFillKind(shadow.GetAlignment()));
        // As in WriteMailMergeField, visibility is written only when false.
        if (!shadow.GetVisible())
        {
            writer.WriteBoolAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076314481)), shadow.GetVisible());
        }

        // The color is written with the same prefix and lands inside this element before it
        // closes.
        ChartXmlWriter.WriteChart(prefix, shadow.GetColor(), context);
        writer.EndElement(elementName);
    }

    private static void WriteStyledElement(StyledElement element, IDocumentContext2 context)
    {
        // Styled elements and wrappers open no element of their own here; ChildWriter.Write writes
        // their contents directly at the current nesting level.
        ChildWriter.Write(element.GetStateBag(), context);
    }

    private static void WriteShadowFormat2(ShadowFormat2 shadow, IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.StartElement(StringTable2.Lookup(-2076341543));
        writer.WriteAttribute(StringTable2.Lookup(-2076317583), shadow.GetDistance());
        writer.WriteAttribute(StringTable2.Lookup(-2076799069), shadow.GetOffset());
        writer.WriteAttribute(StringTable2.Lookup(-2076849706), shadow.GetBlur().ToDouble());
        ChartXmlWriter.WriteChart(shadow.GetFill(), context);
        writer.EndElement(StringTable2.Lookup(-2076341543));
    }

    internal static void WriteOption(OptionNode option, IDocumentContext2 context, bool usePrimaryPrefix)
    {
        string prefix = (usePrimaryPrefix ? StringTable2.Lookup(-2076792820) : StringTable2.Lookup(-2076887082));
        // The prefix is formatted into the element name, so the prefix flag changes both the
        // element name and its attribute names.
        string elementName = string.Format(StringTable2.Lookup(-2076341553), prefix);
        ElementWriter3 writer = context.GetLoader();
        writer.StartElement(elementName);
        writer.WriteAttribute(NameBuilder.Combine(prefix, StringTable2.Lookup(-2076907123)), option.Weight());
        ChartXmlWriter.WriteChart(prefix, option.Owner(), context);
        writer.EndElement(elementName);
    }

    private static void WriteWrapper(WrapperNode2 wrapper, IDocumentContext2 context)
    {
        ChildWriter.Write(wrapper.GetContent(), context);
    }
}
