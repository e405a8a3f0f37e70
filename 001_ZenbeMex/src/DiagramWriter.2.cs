/*
 * Serializes a diagram model as XML through the writer's XmlWriter, starting at WriteRoot.
 * WriteRoot writes the root with its namespace declarations and fixed parts, then passes the
 * drawing tree to Write(ContainerElement). From there Write(BaseNode) sends each node by its Kind
 * to a typed overload. Container-like nodes call back into that dispatcher for their children, so
 * the output nests as deep as the tree. Overloads taking an XmlWriter only add attributes to the
 * element already begun. Most overloads taking the ChartContext3 bracket their output with an
 * efsg/efsh pair on one looked-up name. Namespaces follow the strict compatibility mode.
 */
using System;
using System.Collections.Generic;

internal static class DiagramWriter
{
    /// <summary>
    /// Output order follows the call order below: declarations, the two arrays, the items, three
    /// named diagram parts, the drawing tree and the tab stops. The final efsf() then ends what the
    /// named efsf call began.
    /// </summary>
    internal static void WriteRoot(StyleSettingsBuilder smartArt, ChartContext3 writer)
    {
        XmlWriter xw = writer.clni();
        // Computed once and passed to both namespace lookups, so the diagram and main DrawingML
        // namespaces always come from the same mode.
        bool isStrict = writer.GetResolver() == CompatMode.Strict;
        xw.efsf(StringTable2.Lookup(-2076336821));
        xw.cmvb(StringTable2.Lookup(-2076337989), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLDiagram, isStrict));
        xw.cmvb(StringTable2.Lookup(-2076319668), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.DrawingMLMain, isStrict));
        xw.cmvb(StringTable2.Lookup(-2076325259), smartArt.eelq());
        xw.cmvb(StringTable2.Lookup(-2076313526), smartArt.eelr());
        xw.cmvb(StringTable2.Lookup(-2076312126), smartArt.eels());
        ObjectWriter.WriteArray(StringTable2.Lookup(-2076338005), smartArt.eelv(), writer);
        ObjectWriter.WriteArray(StringTable2.Lookup(-2076337957), smartArt.eelw(), writer);
        ObjectWriter.WriteItems(smartArt.eelu(), writer);
        // The three named parts go through DiagramXmlWriter in this fixed order, and reordering
        // these calls reorders the output.
        DiagramXmlWriter.WriteNamedDiagramPart(StringTable2.Lookup(-2076336769), smartArt.eelx(), writer);
        DiagramXmlWriter.WriteNamedDiagramPart(StringTable2.Lookup(-2076336788), smartArt.eelz(), writer);
        DiagramXmlWriter.WriteNamedDiagramPart(StringTable2.Lookup(-2076336752), smartArt.eely(), writer);
        // Starts the recursive tree walk at the drawing returned by eelt.
        Write(smartArt.eelt(), writer);
        ChartPartWriter.WriteNamedEntries(StringTable2.Lookup(-2076316043), smartArt.TabStops, (IDocumentContext2)writer);
        xw.efsf();
    }

    /// <summary>
    /// Writes one container: its attributes first, then each child through the dispatcher, then its
    /// tab stops, all inside one efsg/efsh pair.
    /// </summary>
    private static void Write(ContainerElement drawing, ChartContext3 writer)
    {
        XmlWriter xw = writer.clni();
        xw.efsg(StringTable2.Lookup(-2076336762));
        xw.cmvb(StringTable2.Lookup(-2076914704), drawing.GetTitle());
        xw.cmvb(StringTable2.Lookup(-2076313491), drawing.GetSourceName());
        // The properties attribute is left out when the flag set is zero, so a zero value writes
        // nothing rather than a formatted empty set.
        if (drawing.GetProperties() != 0)
        {
            xw.cmvb(StringTable2.Lookup(-2076312536), FlagSetConverter.FormatFlagSet03(drawing.GetProperties()));
        }

        xw.cmvb(StringTable2.Lookup(-2076312486), drawing.GetDescription());
        foreach (BaseNode shape in drawing.GetChildren())
        {
            Write(shape, writer);
        }

        ChartPartWriter.WriteNamedEntries(StringTable2.Lookup(-2076316043), drawing.TabStops, (IDocumentContext2)writer);
        xw.efsh(StringTable2.Lookup(-2076336762));
    }

    /// <summary>
    /// Casts to the concrete type that matches Kind, so a node whose Kind and runtime type disagree
    /// throws InvalidCastException. A Kind with no case here raises ArgumentException, so a new
    /// node kind needs its own case.
    /// </summary>
    private static void Write(BaseNode shape, ChartContext3 writer)
    {
        switch (shape.Kind)
        {
            case ItemKind2.ecjh:
                Write((SessionState3)shape, writer);
                break;
            case ItemKind2.ecjq:
                Write((TableElement)shape, writer);
                break;
            case ItemKind2.ecjk:
                Write((ElementList2)shape, writer);
                break;
            case ItemKind2.ecjr:
                Write((ContainerElement)shape, writer);
                break;
            case ItemKind2.ecjn:
                Write((TextRun5)shape, writer);
                break;
            case ItemKind2.ecjm:
                Write((BookmarkElement)shape, writer);
                break;
            case ItemKind2.ecjo:
                // FootnoteElement has no typed overload here and is written through
                // ObjectWriter.WriteObject under its own element name.
                ObjectWriter.WriteObject(StringTable2.Lookup(-2076336727), (FootnoteElement)shape, writer);
                break;
            case ItemKind2.ecjp:
                Write((FieldElement9)shape, writer);
                break;
            case ItemKind2.ecjl:
                Write((ItemNode)shape, writer);
                break;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2076336680));
        }
    }

    /// <summary>
    /// Writes the owner and depth, then makes one cmuy call per name-list entry, passing the
    /// entry's key and value each under its own looked-up name.
    /// </summary>
    private static void Write(SessionState3 shape, ChartContext3 writer)
    {
        XmlWriter xw = writer.clni();
        xw.efsg(StringTable2.Lookup(-2076336671));
        xw.cmvb(StringTable2.Lookup(-2076907344), FlagSetConverter.FormatFlagSet04(shape.Owner));
        xw.cmvb(StringTable2.Lookup(-2076766488), shape.Depth);
        foreach (KeyValuePair<string, string> pr in shape.GetNameList())
        {
            xw.cmuy(StringTable2.Lookup(-2076337133), new object[] { StringTable2.Lookup(-2076907344), pr.Key
, StringTable2.Lookup(-2076800189), pr.Value
}
);
        }

        ChartPartWriter.WriteNamedEntries(StringTable2.Lookup(-2076316043), shape.TabStops, (IDocumentContext2)writer);
        xw.efsh(StringTable2.Lookup(-2076336671));
    }

    /// <summary>
    /// Writes the table's own attribute, then its text entries, then the background from dbzx. The
    /// cast on the sequence selects the IEnumerable&lt;psz&gt; overload.
    /// </summary>
    private static void Write(TableElement shape, ChartContext3 writer)
    {
        XmlWriter xw = writer.clni();
        xw.efsg(StringTable2.Lookup(-2076337149));
        xw.cmvb(StringTable2.Lookup(-2076914704), shape.dbzv());
        Write((IEnumerable<psz>)shape.dbzw(), writer);
        Write(shape.dbzx(), writer);
        xw.efsh(StringTable2.Lookup(-2076337149));
    }

    /// <summary>
    /// Writes one element per entry with no surrounding element, so an empty sequence produces no
    /// output. Each entry carries its attributes, then its child nodes through the dispatcher, then
    /// its tab stops.
    /// </summary>
    private static void Write(System.Collections.Generic.IEnumerable<psz> shapeTexts, ChartContext3 writer)
    {
        XmlWriter xw = writer.clni();
        foreach (psz st in shapeTexts)
        {
            xw.efsg(StringTable2.Lookup(-2076337102));
            xw.cmvb(StringTable2.Lookup(-2076914704), st.dlrc());
            // This overload takes the XmlWriter, so it only adds attributes to the entry element
            // just begun.
            Write(st.dlrd(), xw);
            xw.cmvb(StringTable2.Lookup(-2076311600), FlagSetConverter.envi(st.dlre()));
            xw.cmvb(StringTable2.Lookup(-2076311603), FlagSetConverter.envi(st.dlrg()));
            xw.cmvb(StringTable2.Lookup(-2076311774), FlagSetConverter.envi(st.dlrf()));
            xw.cmvb(StringTable2.Lookup(-2076800189), st.dlrh());
            foreach (BaseNode shape in st.dlri())
            {
                Write(shape, writer);
            }

            ChartPartWriter.WriteNamedEntries(StringTable2.Lookup(-2076316043), st.TabStops, (IDocumentContext2)writer);
            xw.efsh(StringTable2.Lookup(-2076337102));
        }
    }

    /// <summary>
    /// Follows the same pattern as a container: one attribute, the child nodes written recursively,
    /// then the tab stops.
    /// </summary>
    private static void Write(avp background, ChartContext3 writer)
    {
        XmlWriter xw = writer.clni();
        xw.efsg(StringTable2.Lookup(-2076337107));
        xw.cmvb(StringTable2.Lookup(-2076914704), background.agni());
        foreach (BaseNode shape in background.agnj())
        {
            Write(shape, writer);
        }

        ChartPartWriter.WriteNamedEntries(StringTable2.Lookup(-2076316043), background.TabStops, (IDocumentContext2)writer);
        xw.efsh(StringTable2.Lookup(-2076337107));
    }

    /// <summary>
    /// Writes a wrapper with one child element per ShapeState. An empty list still writes the
    /// wrapper.
    /// </summary>
    private static void Write(ElementList2 shape, ChartContext3 writer)
    {
        XmlWriter xw = writer.clni();
        xw.efsg(StringTable2.Lookup(-2076337058));
        foreach (ShapeState pt in shape.elzz())
        {
            xw.efsg(StringTable2.Lookup(-2076337086));
            // The offset and the margin both land as attributes on the point element. The margin
            // goes through WriteReference so it uses separate names.
            Write(pt.GetOffset(), xw);
            WriteReference(pt.GetMargin(), xw);
            xw.cmuy(StringTable2.Lookup(-2076311774), FlagSetConverter.FormatFlagSet07(pt.GetStyle()), StringTable2.Lookup(-2076936680));
            // Width is written only when efpg does not match it with 0.0, and scale only when it
            // does not match 1.0, so points at those values carry no such attribute.
            if (!MathUtil.efpg(pt.GetWidth(), 0.0))
            {
                xw.cmvb(StringTable2.Lookup(-2076800189), FormatDouble(pt.GetWidth()));
            }

            if (!MathUtil.efpg(pt.GetScale(), 1.0))
            {
                xw.cmvb(StringTable2.Lookup(-2076311719), FormatDouble(pt.GetScale()));
            }

            xw.efsh(StringTable2.Lookup(-2076337086));
        }

        xw.efsh(StringTable2.Lookup(-2076337058));
    }

    private static void Write(TextRun5 shape, ChartContext3 writer)
    {
        XmlWriter xw = writer.clni();
        xw.efsg(StringTable2.Lookup(-2076337039));
        // Uses the same strict check as WriteRoot, so the relationships namespace follows the same
        // mode.
        bool isStrict = writer.GetResolver() == CompatMode.Strict;
        xw.cmuz(StringTable2.Lookup(-2076312389), shape.eiml().eteo());
        xw.cmuy(StringTable2.Lookup(-2076907344), shape.eimm(), StringTable2.Lookup(-2076936680));
        xw.cmvb(StringTable2.Lookup(-2076318448), NamespaceRegistry.LookupNamespace(OpenXmlPartKind.Relationships, isStrict));
        xw.efsh(StringTable2.Lookup(-2076337055), shape.eimn());
        xw.cmvb(StringTable2.Lookup(-2076312399), shape.eimp());
        xw.WriteTrueFlag(StringTable2.Lookup(-2076312415), shape.eimq());
        xw.WriteTrueFlag(StringTable2.Lookup(-2076312366), shape.eimr());
        xw.WriteTrueFlag(StringTable2.Lookup(-2076312382), shape.eims());
        // A null collection writes no wrapper. An empty non-null one still writes the wrapper with
        // no children.
        if (shape.eimt() != null)
        {
            xw.efsg(StringTable2.Lookup(-2076336996));
            foreach (sny pair in shape.eimt())
            {
                xw.cmuy(StringTable2.Lookup(-2076337021), new object[] { StringTable2.Lookup(-2076325552), pair.dztr()
, StringTable2.Lookup(-2076800189), pair.dzts()
}
);
            }

            xw.efsh(StringTable2.Lookup(-2076336996));
        }

        ChartPartWriter.WriteNamedEntries(StringTable2.Lookup(-2076316043), shape.TabStops, (IDocumentContext2)writer);
        xw.efsh(StringTable2.Lookup(-2076337039));
    }

    /// <summary>
    /// Writes two attributes, then adds the attributes from cguy to the same element, then writes
    /// the child nodes recursively and the tab stops.
    /// </summary>
    private static void Write(BookmarkElement shape, ChartContext3 writer)
    {
        XmlWriter xw = writer.clni();
        xw.efsg(StringTable2.Lookup(-2076336963));
        xw.cmvb(StringTable2.Lookup(-2076914704), shape.cguw());
        xw.cmvb(StringTable2.Lookup(-2077024447), shape.cgux());
        Write(shape.cguy(), xw);
        foreach (BaseNode shape2 in shape.cguz())
        {
            Write(shape2, writer);
        }

        ChartPartWriter.WriteNamedEntries(StringTable2.Lookup(-2076316043), shape.TabStops, (IDocumentContext2)writer);
        xw.efsh(StringTable2.Lookup(-2076336963));
    }

    /// <summary>
    /// Writes a wrapper with one child element per LayoutMetrics5. Width, height and MaxLength go
    /// through FormatDouble, so infinities and NaN get fixed strings.
    /// </summary>
    private static void Write(FieldElement9 shape, ChartContext3 writer)
    {
        XmlWriter xw = writer.clni();
        xw.efsg(StringTable2.Lookup(-2076336989));
        foreach (LayoutMetrics5 item in shape.fbpo())
        {
            xw.efsg(StringTable2.Lookup(-2076336943));
            Write(item.Matrix, xw);
            xw.cmvb(StringTable2.Lookup(-2076800189), FormatDouble(item.Width));
            xw.cmvb(StringTable2.Lookup(-2076311719), FormatDouble(item.Height));
            xw.cmvb(StringTable2.Lookup(-2076906731), FormatDouble(item.MaxLength));
            xw.efsh(StringTable2.Lookup(-2076336943));
        }

        xw.efsh(StringTable2.Lookup(-2076336989));
    }

    /// <summary>
    /// Infinities and NaN are checked first and mapped to fixed table strings, so
    /// NumberFormatter3.dxgs only receives finite values. For example, double.PositiveInfinity
    /// never reaches dxgs, while 2.5 does.
    /// </summary>
    private static string FormatDouble(double d)
    {
        if (double.IsPositiveInfinity(d))
        {
            return StringTable2.Lookup(-2076336958);
        }

        if (double.IsNegativeInfinity(d))
        {
            return StringTable2.Lookup(-2076336904);
        }

        if (double.IsNaN(d))
        {
            return StringTable2.Lookup(-2076735506);
        }

        return NumberFormatter3.dxgs(d);
    }

    /// <summary>
    /// Wraps the attributes written from GetStore in a single element.
    /// </summary>
    private static void Write(ItemNode shape, ChartContext3 writer)
    {
        XmlWriter xw = writer.clni();
        xw.efsg(StringTable2.Lookup(-2076336907));
        Write(shape.GetStore(), xw);
        xw.efsh(StringTable2.Lookup(-2076336907));
    }

    /// <summary>
    /// Adds six list-valued attributes to the element already begun and opens none of its own. Each
    /// list is joined into one string by a FlagSetConverter method before it is written.
    /// </summary>
    private static void Write(TableGridData size, XmlWriter xw)
    {
        xw.cmuy(StringTable2.Lookup(-2076321803), FlagSetConverter.FormatFlagSetList05(size.GetRowBorders()), StringTable2.Lookup(-2076936680));
        xw.cmuy(StringTable2.Lookup(-2076311792), FlagSetConverter.FormatFlagSetList06(size.GetCellShadings()), StringTable2.Lookup(-2076936327));
        xw.cmuy(StringTable2.Lookup(-2076311805), FlagSetConverter.FormatBoolList(size.GetFlags()), StringTable2.Lookup(-2076897078));
        xw.cmuy(StringTable2.Lookup(-2076945409), FlagSetConverter.FormatIntList(size.GetWidths()), StringTable2.Lookup(-2076898735));
        xw.cmuy(StringTable2.Lookup(-2076769967), FlagSetConverter.FormatIntList(size.GetHeights()), StringTable2.Lookup(-2076847721));
        xw.cmuy(StringTable2.Lookup(-2076829811), FlagSetConverter.FormatIntList(size.GetOffsets()), StringTable2.Lookup(-2076898735));
    }

    /// <summary>
    /// Adds the four FormatKey2 values as attributes on the current element.
    /// </summary>
    private static void Write(FormatKey2 arrow, XmlWriter xw)
    {
        xw.cmvb(StringTable2.Lookup(-2076907344), FlagSetConverter.envi(arrow.GetFormat()));
        xw.cmuy(StringTable2.Lookup(-2076311662), FlagSetConverter.envi(arrow.GetVersion()), StringTable2.Lookup(-2076766536));
        xw.cmvb(StringTable2.Lookup(-2076311672), arrow.GetLabel());
        xw.cmuy(StringTable2.Lookup(-2076311792), FlagSetConverter.FormatFlagSet06(arrow.GetOptions()), StringTable2.Lookup(-2076936327));
    }

    /// <summary>
    /// Writes the same four values as the overload above, but under different looked-up names. The
    /// first value goes through cmuy with a third argument rather than through cmvb.
    /// </summary>
    private static void WriteReference(FormatKey2 arrow, XmlWriter xw)
    {
        xw.cmuy(StringTable2.Lookup(-2076311722), FlagSetConverter.envi(arrow.GetFormat()), StringTable2.Lookup(-2076936680));
        xw.cmuy(StringTable2.Lookup(-2076311744), FlagSetConverter.envi(arrow.GetVersion()), StringTable2.Lookup(-2076766536));
        xw.cmvb(StringTable2.Lookup(-2076311693), arrow.GetLabel());
        xw.cmuy(StringTable2.Lookup(-2076311710), FlagSetConverter.FormatFlagSet06(arrow.GetOptions()), StringTable2.Lookup(-2076936327));
    }
}
