/*
 * Turns a list of element nodes into nested markup through the context's element writer.
 * WriteNodes switches on each node's kind and hands it to one private writer per kind. Each of
 * those opens an element, adds attributes or child content, and closes it with the same name.
 * Nested content goes back out through ChartXmlWriter.WriteChart, through NodeWriter.WriteNode,
 * or, for sequences, through a recursive WriteNodes call. Number attributes read the context's
 * compatibility mode on each call and pass a strict flag to NumberFormatter2.Format, so the same
 * tree can produce different text in each mode.
 */
using System;
using System.Collections.Generic;

internal static class ChildWriter
{

    /// <summary>
    /// Writes nodes in list order, so the output order matches the list, and an empty list writes
    /// nothing. A sequence node comes back here for its own children, so nesting depth follows the
    /// depth of the tree.
    /// </summary>
    internal static void WriteNodes(IList<ElementNode3> nodes, IDocumentContext2 context)
    {
        foreach (ElementNode3 node in nodes)
        {
            // Each case casts the node to the type that matches its kind. A node whose Kind()
            // disagrees with its runtime type fails with an InvalidCastException instead of being
            // written under the wrong element.
            switch (node.Kind())
            {
                case NodeKind3.Named:
                {
                    // The named, measure, scaled and measurement kinds each carry one number and
                    // write it as a single attribute.
                    WriteNamedNode(((NamedNode2)node), context);
                    break;
                }

                case NodeKind3.MarkerOne:
                {
                    WriteMarkerOne(context);
                    break;
                }

                case NodeKind3.MarkerTwo:
                {
                    WriteMarkerTwo(context);
                    break;
                }

                case NodeKind3.ItemReference:
                {
                    WriteItemReference(((ItemReference)node), context);
                    break;
                }

                case NodeKind3.Sequence:
                {
                    WriteSequence(((SequenceNode)node), context);
                    break;
                }

                case NodeKind3.MeasureValue:
                {
                    WriteMeasureValue(((MeasureValue2)node), context);
                    break;
                }

                case NodeKind3.Scaled:
                {
                    WriteScaled(((ScaledNode)node), context);
                    break;
                }

                case NodeKind3.Measurement:
                {
                    WriteMeasurement(((Measurement)node), context);
                    break;
                }

                case NodeKind3.LineStyle:
                {
                    WritePairNode(((LineStyle3)node), context);
                    break;
                }

                case NodeKind3.LineOutline:
                {
                    WriteLineOutline(((LineOutline)node), context);
                    break;
                }

                case NodeKind3.ResourceCarrier:
                {
                    WriteResourceCarrier(((ResourceCarrier)node), context);
                    break;
                }

                case NodeKind3.ClipRange:
                {
                    WriteClipRange(((ClipRangeNode)node), context);
                    break;
                }

                case NodeKind3.List:
                {
                    WriteReferenceNode(((ListNode)node), context);
                    break;
                }

                case NodeKind3.MarkerThree:
                {
                    WriteMarkerThree(context);
                    break;
                }

                case NodeKind3.ValueList:
                {
                    WriteValueList(((ValueListNode)node), context);
                    break;
                }

                case NodeKind3.ShapeLayout:
                {
                    WriteShapeLayout(((ShapeLayout)node), context);
                    break;
                }

                case NodeKind3.PointPair:
                {
                    WritePointPair(((PointPairNode)node), context);
                    break;
                }

                default:
                {
                    // A kind with no case stops the whole write with an ArgumentException.
                    // Elements already written for earlier nodes in the list stay in the writer.
                    throw new ArgumentException(StringTable2.Lookup(-2076339244));
                }
            }
        }
    }

    private static void WriteNamedNode(NamedNode2 node, IDocumentContext2 context)
    {
        // The mode is read from the context on every call rather than cached, so each node is
        // formatted with the mode in force when it is written.
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076339222));
        writer.WriteAttribute(StringTable2.Lookup(-2076314986), NumberFormatter2.Format((node.GetValue()), isStrict));
        writer.WriteEndElement(StringTable2.Lookup(-2076339222));
    }

    private static void WriteMarkerOne(IDocumentContext2 context)
    {
        // Writes one element with no attributes or children. The three marker kinds differ only in
        // the element name.
        context.GetLoader().WriteElement(StringTable2.Lookup(-2076339683));
    }

    private static void WriteMarkerTwo(IDocumentContext2 context)
    {
        context.GetLoader().WriteElement(StringTable2.Lookup(-2076339712));
    }

    private static void WriteItemReference(ItemReference node, IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076339659));
        // The chart writer emits the item's content inside this element, so the start and end
        // calls must wrap it.
        ChartXmlWriter.WriteChart(node.Content(), context);
        writer.WriteEndElement(StringTable2.Lookup(-2076339659));
    }

    private static void WriteSequence(SequenceNode node, IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        // Opens two elements, outer then inner, and closes them in reverse order. The children end
        // up inside the inner element.
        writer.WriteStartElement(StringTable2.Lookup(-2076339676));
        writer.WriteStartElement(StringTable2.Lookup(-2076339637));
        WriteNodes(node.GetChildren(), context);
        writer.WriteEndElement(StringTable2.Lookup(-2076339637));
        writer.WriteEndElement(StringTable2.Lookup(-2076339676));
    }

    private static void WriteMeasureValue(MeasureValue2 node, IDocumentContext2 context)
    {
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        double value = node.Measure();
        // In strict mode the measure is rounded to two decimals, with halves going away from zero:
        // 1.125 becomes 1.13 and -1.125 becomes -1.13. Otherwise the full value goes to the
        // formatter.
        if (isStrict)
        {
            value = Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076339642));
        writer.WriteAttribute(StringTable2.Lookup(-2076315017), NumberFormatter2.Format(value, isStrict));
        writer.WriteEndElement(StringTable2.Lookup(-2076339642));
    }

    private static void WriteScaled(ScaledNode node, IDocumentContext2 context)
    {
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076339606));
        // The scale goes through the same strict-aware formatter as the other single-number
        // writers.
        writer.WriteAttribute(StringTable2.Lookup(-2076887082), NumberFormatter2.Format((node.GetScale()), isStrict));
        writer.WriteEndElement(StringTable2.Lookup(-2076339606));
    }

    private static void WriteMeasurement(Measurement node, IDocumentContext2 context)
    {
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076339560));
        // Uses the same attribute-name lookup as WriteNamedNode, with the node's weight as the
        // value.
        writer.WriteAttribute(StringTable2.Lookup(-2076314986), NumberFormatter2.Format((node.Weight()), isStrict));
        writer.WriteEndElement(StringTable2.Lookup(-2076339560));
    }

    internal static void WritePairNode(LineStyle3 node, IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076339576));
        // Weight and visibility go through the writer's typed attribute methods, so this element
        // skips the strict-mode formatting that the other number attributes use.
        writer.WriteNumberAttribute(StringTable2.Lookup(-2076907123), node.Weight());
        writer.WriteBoolAttribute(StringTable2.Lookup(-2076315007), node.Visible());
        writer.WriteEndElement(StringTable2.Lookup(-2076339576));
    }

    private static void WriteLineOutline(LineOutline node, IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076339525));
        // The flag attribute is written only for a disabled outline; an enabled outline leaves it
        // out entirely.
        if (!node.IsEnabled())
        {
            writer.WriteBoolAttribute(StringTable2.Lookup(-2076314946), (node.IsEnabled()));
        }

        // Start is written before end, each inside its own child element, so a reader can tell
        // them apart by element name.
        writer.WriteStartElement(StringTable2.Lookup(-2076339543));
        ChartXmlWriter.WriteChart(node.GetStart(), context);
        writer.WriteEndElement(StringTable2.Lookup(-2076339543));
        writer.WriteStartElement(StringTable2.Lookup(-2076339495));
        ChartXmlWriter.WriteChart(node.GetEnd(), context);
        writer.WriteEndElement(StringTable2.Lookup(-2076339495));
        writer.WriteEndElement(StringTable2.Lookup(-2076339525));
    }

    private static void WriteResourceCarrier(ResourceCarrier node, IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076339509));
        // The chart writer emits the resource inside this one wrapper element.
        ChartXmlWriter.WriteChart(node.GetResource(), context);
        writer.WriteEndElement(StringTable2.Lookup(-2076339509));
    }

    private static void WriteClipRange(ClipRangeNode node, IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076339461));
        // Left and right go into the same element with no wrapper of their own, so only their
        // order tells them apart.
        ChartXmlWriter.WriteChart(node.GetLeft(), context);
        ChartXmlWriter.WriteChart(node.GetRight(), context);
        writer.WriteEndElement(StringTable2.Lookup(-2076339461));
    }

    internal static void WriteReferenceNode(ListNode node, IDocumentContext2 context)
    {
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076339477));
        // DrawingEnumMaps.FormatRelativeHorizontalPosition turns the category into attribute text
        // before NodeWriter writes the wrapped node inside this element.
        writer.WriteAttribute(StringTable2.Lookup(-2076315027), DrawingEnumMaps.FormatRelativeHorizontalPosition(node.GetCategory()));
        NodeWriter.WriteNode(node.GetNode(), context, false);
        writer.WriteEndElement(StringTable2.Lookup(-2076339477));
    }

    private static void WriteMarkerThree(IDocumentContext2 context)
    {
        context.GetLoader().WriteElement(StringTable2.Lookup(-2076338913));
    }

    private static void WriteValueList(ValueListNode node, IDocumentContext2 context)
    {
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076338929));
        // Only the count of values is written, along with the minimum and maximum. The individual
        // values do not appear in this element.
        writer.WriteNumberAttribute(StringTable2.Lookup(-2076313310), node.GetValues().GetLength());
        writer.WriteAttribute(StringTable2.Lookup(-2076800070), NumberFormatter2.Format((node.GetMinimum()), isStrict));
        writer.WriteAttribute(StringTable2.Lookup(-2076800060), NumberFormatter2.Format((node.GetMaximum()), isStrict));
        writer.WriteEndElement(StringTable2.Lookup(-2076338929));
    }
    
    private static void WriteShapeLayout(ShapeLayout node, IDocumentContext2 context)
    {
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076338885));
        // The stored value is mapped with v*2-1, so 0 gives -1, 0.5 gives 0 and 0.75 gives 0.5.
        double first = ((node.GetFirst() * 2 - 1));
        // The attribute is skipped when the mapped value rounds to zero, so a stored 0.5 produces
        // no attribute.
        if (MathUtil.Sign(NumberFormatter2.RoundValue(first)) != 0)
        {
            writer.WriteAttribute(StringTable2.Lookup(-2076314942), NumberFormatter2.Format(first, isStrict));
        }

        // The second value is mapped and filtered the same way, so the element can carry either
        // attribute, both, or neither.
        double second = ((node.GetSecond() * 2 - 1));
        if (MathUtil.Sign(NumberFormatter2.RoundValue(second)) != 0)
        {
            writer.WriteAttribute(StringTable2.Lookup(-2076314927), NumberFormatter2.Format(second, isStrict));
        }

        writer.WriteEndElement(StringTable2.Lookup(-2076338885));
    }

    private static void WritePointPair(PointPairNode node, IDocumentContext2 context)
    {
        bool isStrict = context.GetResolver() == CompatMode.Strict;
        ElementWriter3 writer = context.GetLoader();
        writer.WriteStartElement(StringTable2.Lookup(-2076338889));
        // Both coordinates are formatted with the strict flag, X before Y.
        writer.WriteAttribute(StringTable2.Lookup(-2076315017), NumberFormatter2.Format((node.GetX()), isStrict));
        writer.WriteAttribute(StringTable2.Lookup(-2076313310), NumberFormatter2.Format((node.GetY()), isStrict));
        writer.WriteEndElement(StringTable2.Lookup(-2076338889));
    }
}
