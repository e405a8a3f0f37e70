/*
 * Serializes chart model objects into XML through the ElementWriter4 that
 * AttributeWriter2.GetSettings() returns. Each method opens an element, writes its attributes,
 * then its children in a fixed order by calling other overloads, and closes the same element. The
 * extended flag selects one of two name prefixes through GetPrefix and Qualify, and often a
 * different layout: attributes on the element in one mode, child elements with a value attribute
 * in the other. Property-bag types such as data labels, data points, markers and trendlines are
 * written one id at a time through switch methods that skip null values. The only state shared
 * between calls is the writer's open-element stack, which every method leaves as it found it.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Declares no fields, so the writer passed in carries all shared state. Overloads are told apart
/// only by parameter types and count. For example, the private Write(ChartAxisData, writer,
/// extended) is a different method from the five-argument internal one.
/// </summary>
internal static class ChartXmlWriter2
{
    /// <summary>
    /// Passes a null prefix, which the full overload replaces with GetPrefix(extended).
    /// </summary>
    internal static void Write(ChartFrame frame, AttributeWriter2 writer, bool extended)
    {
        Write(frame, writer, extended, null);
    }

    /// <summary>
    /// Writes nothing for a null frame or one that reports IsEmpty(). A caller-given prefix renames
    /// only the outer element. The extension list on the last child line still takes
    /// GetPrefix(extended), so the override does not reach nested names.
    /// </summary>
    internal static void Write(ChartFrame frame, AttributeWriter2 writer, bool extended, string prefix)
    {
        if (frame == null || frame.IsEmpty())
        {
            return;
        }
        // The prefix falls back to the mode default when StringHelper.HasValue reports no value
        // for it. This covers the null passed by the three-argument overload.
        if (!StringHelper.HasValue(prefix))
        {
            prefix = GetPrefix(extended);
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(prefix, StringTable.GetString(1247603440)));
        // A fill whose kind casts to 0 is written as a named field through a cast to ChildNode4.
        // Any other fill, including a null one, goes to DocumentXmlWriter2.WriteNode.
        if (frame.GetFill() != null && (int)frame.GetFill().GetKind() == 0)
        {
            DocumentXmlWriter2.WriteField(StringTable.GetString(1247024265), (ChildNode4)(object)frame.GetFill(), writer);
        }
        else
        {
            DocumentXmlWriter2.WriteNode(frame.GetFill(), writer, false);
        }
        // The children follow in a fixed order: fill, line, effects, scene, 3D shape, extensions.
        // Reordering these calls reorders the output.
        AttributeWriter.WriteElement(StringTable.GetString(1247594184), frame.GetLine(), writer);
        ReportWriter5.WriteElement(frame.GetEffects(), writer, false);
        ChartFormatWriter.WriteSeriesGroup(frame.GetScene(), writer, false);
        ChartFormatWriter.WriteChartGroup(frame.GetShape3D(), writer, false);
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), frame.GetEffectList(), writer);
        // The closing name is rebuilt from the same prefix and table string as the opening one, so
        // both ends match.
        xml.WriteEndElement(Qualify(prefix, StringTable.GetString(1247603440)));
    }

    /// <summary>
    /// Skips null content and content that reports IsSimpleText(). Otherwise it writes the format
    /// element, an empty element, and the primary paragraph through
    /// DocumentWriter3.WriteSectionProperties.
    /// </summary>
    internal static void Write(ShapeTextContent content, AttributeWriter2 writer, bool extended)
    {
        if (content == null || content.IsSimpleText())
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247603437), extended));
        DocumentWriter3.WriteElement(StringTable.GetString(1247594047), content.GetFormat(), writer);
        // This empty element name is passed without Qualify, so it is the same in both modes.
        xml.WriteEmptyElement(StringTable.GetString(1247594024));
        DocumentWriter3.WriteSectionProperties(content.GetPrimaryParagraph(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247603437), extended));
    }

    /// <summary>
    /// The operator is a non-short-circuit OR, so both operands are evaluated. Either a null axis
    /// or a true skip leaves the output unchanged.
    /// </summary>
    internal static void Write(ChartAxisData axis, AttributeWriter2 writer, bool skip, bool extended, bool omitAttributes)
    {
        if (axis == null | skip)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247037779), extended));
        // Only extended mode puts position, layout mode and overlay on the element as attributes,
        // and omitAttributes suppresses them there. A Right position or a Manual layout mode is
        // left out, while overlay is always passed to WriteBoolAttribute.
        if (extended && !omitAttributes)
        {
            if (axis.GetPosition() != ElementPosition.Right)
            {
                xml.WriteAttribute(StringTable.GetString(1247158299), EnumFormatter.ToXmlValue(axis.GetPosition()));
            }
            if (axis.GetLayoutMode() != LayoutKind.Manual)
            {
                xml.WriteAttribute(StringTable.GetString(1247604661), EnumFormatter.ToXmlValue(axis.GetLayoutMode()));
            }
            xml.WriteBoolAttribute(StringTable.GetString(1247604641), axis.GetOverlay());
        }
        // Text comes first in both modes. Non-extended mode then adds the layout block and an
        // overlay child element, which stand in for the extended attributes.
        Write(axis.GetText(), writer, extended);
        if (!extended)
        {
            Write(GetPrefix(extended), axis.GetLayout(), writer, extended);
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604641), extended), new object[]
            {
                StringTable.GetString(1247260259),
                axis.GetOverlay()
            });
        }
        // Frame, text properties and extensions close the element in both modes, in this order.
        Write(axis.GetFrame(), writer, extended);
        Write(axis.GetTextProperties(), writer, extended);
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), ((ChartElement)axis).GetEffectList(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247037779), extended));
    }

    /// <summary>
    /// Skips null content, and rich content whose drawing holds zero paragraphs, so no empty
    /// wrapper is written. Three paths follow when there is no element list. Rich content goes to
    /// WriteRichText. Other content goes to the private reference writer in extended mode, or
    /// becomes a plain raw-text child otherwise.
    /// </summary>
    internal static void Write(ShapeContent content, AttributeWriter2 writer, bool extended)
    {
        if (content == null)
        {
            return;
        }
        if (content.GetKind() == ContentKind3.Rich && content.GetDrawing().GetParagraphs().Count == 0)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247158656), extended));
        // A non-null element list takes precedence over the kind. It is passed with false as the
        // mode flag whatever the caller's flag is.
        if (content.GetElements() == null)
        {
            if (content.GetKind() == ContentKind3.Rich)
            {
                WriteRichText(content, writer, extended);
            }
            else if (extended)
            {
                Write(content, writer);
            }
            else
            {
                xml.WriteElementString(Qualify(StringTable.GetString(1247024129), extended), content.GetRawText());
            }
        }
        else
        {
            Write(content.GetElements(), writer, false);
        }
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), content.GetEffectList(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247158656), extended));
    }

    /// <summary>
    /// Writes body properties, an unqualified empty element, then every paragraph in list order,
    /// all inside one element in the caller's prefix. It is called only after the caller has
    /// checked that the paragraph list is not empty.
    /// </summary>
    private static void WriteRichText(ShapeContent content, AttributeWriter2 writer, bool extended)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247603854), extended));
        DocumentWriter3.WriteElement(StringTable.GetString(1247594047), content.GetDrawing().GetBodyProperties(), writer);
        xml.WriteEmptyElement(StringTable.GetString(1247594024));
        foreach (Paragraph3 paragraph in content.GetDrawing().GetParagraphs())
        {
            DocumentWriter3.WriteSectionProperties(paragraph, writer);
        }
        xml.WriteEndElement(Qualify(StringTable.GetString(1247603854), extended));
    }

    /// <summary>
    /// Always uses the extended prefix, whatever the caller's mode, because it is reached only from
    /// the extended branch of the ShapeContent writer. The shading and text children are each
    /// written only when their getter returns non-null.
    /// </summary>
    private static void Write(ShapeContent content, AttributeWriter2 writer)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247603830), true));
        if (content.GetShading() != null)
        {
            Write(Qualify(StringTable.GetString(1247024241), true), content.GetShading(), xml);
        }
        // BuildText() is called once for the null check and again for the text written.
        if (content.BuildText() != null)
        {
            xml.WriteStartElement(Qualify(StringTable.GetString(1247024129), true));
            xml.WriteText(content.BuildText());
            xml.WriteEndElement(Qualify(StringTable.GetString(1247024129), true));
        }
        xml.WriteEndElement(Qualify(StringTable.GetString(1247603830), true));
    }

    /// <summary>
    /// Returns without writing even the tag when the holder has no cache. The branches below are
    /// checked in order, so a formula without primary text wins over the multi-level case.
    /// </summary>
    internal static void Write(string tag, ChartSeriesHolder holder, AttributeWriter2 writer, bool extended)
    {
        NodeCollection2 cache = holder.GetCache();
        if (cache == null)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(tag);
        if (!holder.GetFormula().HasPrimaryText())
        {
            Write(holder.GetFormula(), writer, extended);
        }
        else if (!extended && cache.GetOwner() == AxisKind2.MultiLevel)
        {
            xml.WriteStartElement(StringTable.GetString(1247594015));
            xml.WriteAttribute(StringTable.GetString(1247593989), NamespaceRegistry.GetPartName(OpenXmlNamespace.MarkupCompatibility, false));
            xml.WriteStartElement(StringTable.GetString(1247593974));
            xml.WriteAttribute(StringTable.GetString(1247593958), StringTable.GetString(1247593943));
            xml.WriteAttribute(StringTable.GetString(1247593923), NamespaceRegistry.GetPartName(OpenXmlNamespace.Chart16Ac, false));
            // Both caches go through the private cache writer with inReference and extended both
            // false. For a multi-level owner, GetCacheTag then picks its one unqualified table
            // name.
            Write(cache, writer, false, false);
            xml.WriteEndElement(StringTable.GetString(1247593974));
            xml.WriteStartElement(StringTable.GetString(1247593905));
            Write(holder.GetFallbackCache(), writer, false, false);
            xml.WriteEndElement(StringTable.GetString(1247593905));
            xml.WriteEndElement(StringTable.GetString(1247594015));
        }
        else
        {
            // The common case writes the cache with inReference false and the caller's mode, so
            // GetCacheTag picks the non-reference tag names.
            Write(cache, writer, false, extended);
        }
        xml.WriteEndElement(tag);
    }

    /// <summary>
    /// The outer name comes from a format string filled with the caller's prefix, while inner names
    /// use Qualify with the mode. A null layout still writes the outer element as an empty element
    /// instead of omitting it.
    /// </summary>
    internal static void Write(string prefix, ChartLayoutData layout, AttributeWriter2 writer, bool extended)
    {
        ElementWriter4 xml = writer.GetSettings();
        if (layout == null)
        {
            xml.WriteEmptyElement(string.Format(StringTable.GetString(1247593895), prefix));
            return;
        }
        xml.WriteStartElement(string.Format(StringTable.GetString(1247593895), prefix));
        xml.WriteStartElement(Qualify(StringTable.GetString(1247603940), extended));
        // The target element is written only when the target casts to 0. Any other target kind is
        // left out.
        if ((int)layout.GetLayoutTarget() == 0)
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247603865), extended), new object[]
            {
                StringTable.GetString(1247260259),
                EnumFormatter.ToXmlValue(layout.GetLayoutTarget())
            });
        }
        // Each of the four mode elements is omitted when its mode is Factor, which is checked by
        // the LayoutMode writer.
        Write(layout.GetXMode(), xml, Qualify(StringTable.GetString(1247603889), extended));
        Write(layout.GetYMode(), xml, Qualify(StringTable.GetString(1247603885), extended));
        Write(layout.GetWidthMode(), xml, Qualify(StringTable.GetString(1247603909), extended));
        Write(layout.GetHeightMode(), xml, Qualify(StringTable.GetString(1247603913), extended));
        // X and Y are written as a pair when either is set. For example, when HasX() is true and
        // HasY() is false, both elements are written, and Y takes whatever GetY() returns. Width
        // and height are checked separately.
        if (layout.HasX() || layout.HasY())
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247031777), extended), new object[]
            {
                StringTable.GetString(1247260259),
                FormatHelper.FormatDoubleFixed(layout.GetX())
            });
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247022065), extended), new object[]
            {
                StringTable.GetString(1247260259),
                FormatHelper.FormatDoubleFixed(layout.GetY())
            });
        }
        if (layout.HasWidth())
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247022073), extended), new object[]
            {
                StringTable.GetString(1247260259),
                FormatHelper.FormatDoubleFixed(layout.GetWidth())
            });
        }
        if (layout.HasHeight())
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247024233), extended), new object[]
            {
                StringTable.GetString(1247260259),
                FormatHelper.FormatDoubleFixed(layout.GetHeight())
            });
        }
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), layout.GetEffectList(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247603940), extended));
        xml.WriteEndElement(string.Format(StringTable.GetString(1247593895), prefix));
    }

    /// <summary>
    /// A false value writes nothing, so absence in the output stands for false.
    /// </summary>
    internal static void Write(string name, bool value, ElementWriter4 xml)
    {
        if (value)
        {
            xml.WriteElementWithAttributes(name, new object[]
            {
                StringTable.GetString(1247260259),
                value
            });
        }
    }

    /// <summary>
    /// Undefined values, as judged by MathUtil.IsUndefined, are left out. Defined ones are
    /// formatted to nine places by FormatHelper.FormatDoubleNinePlaces.
    /// </summary>
    internal static void Write(string name, double value, ElementWriter4 xml)
    {
        if (!MathUtil.IsUndefined(value))
        {
            xml.WriteElementWithAttributes(name, new object[]
            {
                StringTable.GetString(1247260259),
                FormatHelper.FormatDoubleNinePlaces(value)
            });
        }
    }

    /// <summary>
    /// Skips null or empty data. The value element and the flags block appear only in non-extended
    /// mode, while the frame and extensions appear in both.
    /// </summary>
    internal static void Write(string tag, ChartValueAxisData data, AttributeWriter2 writer, bool extended)
    {
        if (data == null || data.IsEmpty())
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(tag);
        if (!extended && data.HasValue())
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604099), extended), new object[]
            {
                StringTable.GetString(1247260259),
                data.GetValue()
            });
        }
        Write(data.GetFrame(), writer, extended);
        if (!extended)
        {
            Write(data.GetFlags(), xml, extended);
        }
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), data.GetEffectList(), writer);
        xml.WriteEndElement(tag);
    }

    /// <summary>
    /// The three boolean children appear only when true, through the bool writer. The picture
    /// format is always written. The stack unit is written only when it is defined, and it is
    /// passed to the writer as a raw double without FormatHelper.
    /// </summary>
    internal static void Write(ChartDataTable options, ElementWriter4 xml, bool extended)
    {
        if (options == null)
        {
            return;
        }
        xml.WriteStartElement(Qualify(StringTable.GetString(1247604083), extended));
        Write(Qualify(StringTable.GetString(1247601511), extended), options.ApplyToFront(), xml);
        Write(Qualify(StringTable.GetString(1247601494), extended), options.ApplyToSides(), xml);
        Write(Qualify(StringTable.GetString(1247601467), extended), options.ApplyToEnd(), xml);
        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601448), extended), new object[]
        {
            StringTable.GetString(1247260259),
            EnumFormatter.ToXmlValue(options.GetPictureFormat())
        });
        if (!MathUtil.IsUndefined(options.GetStackUnit()))
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601436), extended), new object[]
            {
                StringTable.GetString(1247260259),
                options.GetStackUnit()
            });
        }
        xml.WriteEndElement(Qualify(StringTable.GetString(1247604083), extended));
    }

    /// <summary>
    /// Skips a null legend or one without content. Extended mode writes position, layout and
    /// overlay as attributes, leaving out Right and Manual the same way the axis writer does.
    /// </summary>
    internal static void Write(ChartLegend legend, AttributeWriter2 writer, bool extended)
    {
        if (legend == null || !legend.HasContent())
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247604593), extended));
        if (extended)
        {
            if (legend.GetPositionKind() != ElementPosition.Right)
            {
                xml.WriteAttribute(StringTable.GetString(1247158299), EnumFormatter.ToXmlValue(legend.GetPositionKind()));
            }
            if (legend.GetLayoutKind() != LayoutKind.Manual)
            {
                xml.WriteAttribute(StringTable.GetString(1247604661), EnumFormatter.ToXmlValue(legend.GetLayoutKind()));
            }
            xml.WriteBoolAttribute(StringTable.GetString(1247604641), legend.Overlay);
        }
        else
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604609), extended), new object[]
            {
                StringTable.GetString(1247260259),
                EnumFormatter.ToXmlValue(legend.Position)
            });
            foreach (ChartLegendEntry legendEntry in legend.LegendEntries.GetEntries())
            {
                Write(legendEntry, writer, extended);
            }
            Write(GetPrefix(extended), legend.GetLayout(), writer, extended);
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604641), extended), new object[]
            {
                StringTable.GetString(1247260259),
                legend.Overlay
            });
        }
        Write(legend.GetFrame(), writer, extended);
        Write(legend.GetTextProperties(), writer, extended);
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), ((ChartElement)legend).GetEffectList(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247604593), extended));
    }

    /// <summary>
    /// Skips a null set or one where HasAnyFlag() is false, so an empty wrapper is never written.
    /// Each of the five flags is then written only when true.
    /// </summary>
    internal static void Write(FlagSet flags, ElementWriter4 xml, bool extended)
    {
        if (flags == null || !flags.HasAnyFlag())
        {
            return;
        }
        xml.WriteStartElement(Qualify(StringTable.GetString(1247604365), extended));
        Write(Qualify(StringTable.GetString(1247604436), extended), flags.GetFlagA(), xml);
        Write(Qualify(StringTable.GetString(1247083293), extended), flags.GetFlagB(), xml);
        Write(Qualify(StringTable.GetString(1247604410), extended), flags.GetFlagC(), xml);
        Write(Qualify(StringTable.GetString(1247604393), extended), flags.GetFlagD(), xml);
        Write(Qualify(StringTable.GetString(1247604377), extended), flags.GetFlagE(), xml);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247604365), extended));
    }

    internal static void Write(StyleKey numberFormat, ElementWriter4 xml, bool extended)
    {
        if (numberFormat == null)
        {
            return;
        }
        xml.WriteStartElement(Qualify(StringTable.GetString(1247603281), extended));
        // When the original name is null or empty, a fixed table string is written instead. The
        // attribute is therefore always present.
        xml.WriteAttribute(StringTable.GetString(1247604070), !string.IsNullOrEmpty(numberFormat.GetOriginalName()) ? numberFormat.GetOriginalName() : StringTable.GetString(1247267960));
        xml.WriteOptionalBoolAttribute(StringTable.GetString(1247604053), numberFormat.IsActive());
        xml.WriteEndElement(Qualify(StringTable.GetString(1247603281), extended));
    }

    /// <summary>
    /// The element name and layout depend on the mode. In extended mode a hidden label is not
    /// written in the label loop. It appears instead after the shared properties as a small element
    /// carrying only its index. In non-extended mode a hidden label goes through the normal loop
    /// and gets a reduced property set.
    /// </summary>
    internal static void Write(ChartDataLabelCollection dataLabelCollection, AttributeWriter2 writer, bool extended)
    {
        DataLabelProperties properties = dataLabelCollection.GetProperties();
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(extended ? StringTable.GetString(1247599235) : StringTable.GetString(1247601783), extended));
        if (extended)
        {
            // Position is an attribute only in extended mode. It is read as a boxed value and cast
            // to ChartDataLabelPosition when present.
            object position = properties.GetValue(DataLabelFlag.Position);
            if (position != null)
            {
                xml.WriteAttribute(StringTable.GetString(1247158299), EnumFormatter.ToXmlValue((ChartDataLabelPosition)position));
            }
        }
        List<ChartDataLabel> labels = dataLabelCollection.GetLabels();
        foreach (ChartDataLabel chartDataLabel in labels)
        {
            Write(chartDataLabel, writer, extended);
        }
        // Collection-level properties are always written with hidden false, so their text and show
        // flags are not suppressed.
        Write(GetPrefix(extended), dataLabelCollection.GetProperties(), writer, extended, false);
        if (extended)
        {
            foreach (ChartDataLabel hiddenLabel in labels)
            {
                if (hiddenLabel.IsHidden)
                {
                    xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601254), true), new object[]
                    {
                        StringTable.GetString(1247604588),
                        hiddenLabel.Index
                    });
                }
            }
        }
        xml.WriteEndElement(Qualify(extended ? StringTable.GetString(1247599235) : StringTable.GetString(1247601783), extended));
    }

    /// <summary>
    /// Skips a null collection. The content and extensions are wrapped in an element named by the
    /// caller's name plus the mode prefix.
    /// </summary>
    internal static void Write(string name, ChartCollection collection, AttributeWriter2 writer, bool extended)
    {
        if (collection == null)
        {
            return;
        }
        writer.GetSettings().WriteStartElement(Qualify(name, extended));
        Write(collection.GetContent(), writer, extended);
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), collection.GetEffectList(), writer);
        writer.GetSettings().WriteEndElement(Qualify(name, extended));
    }

    /// <summary>
    /// A null frame always writes nothing. An empty frame writes nothing unless writeWhenEmpty is
    /// set. In that case the tag pair is written with nothing inside, because the inner frame
    /// writer returns on empty frames.
    /// </summary>
    internal static void Write(string tag, ChartFrame frame, AttributeWriter2 writer, bool writeWhenEmpty, bool extended)
    {
        if (frame == null || (frame.IsEmpty() && !writeWhenEmpty))
        {
            return;
        }
        writer.GetSettings().WriteStartElement(tag);
        Write(frame, writer, extended);
        writer.GetSettings().WriteEndElement(tag);
    }

    internal static void Write(ChartSeries chartSeries, AttributeWriter2 writer, bool extended)
    {
        // Support is worked out once per series from the group's type code, and is used for every
        // point in the loop.
        bool invertIfNegativeSupported = ChartDataPointCollection.SupportsInvertIfNegative(chartSeries.GetGroup().GetTypeCode());
        ElementWriter4 xml = writer.GetSettings();
        foreach (ChartDataPoint chartDataPoint in chartSeries.DataPoints.GetPoints())
        {
            // Only points reporting HasProperties() produce an element. The element name depends
            // on the mode.
            if (chartDataPoint.HasProperties())
            {
                xml.WriteStartElement(Qualify(extended ? StringTable.GetString(1247599313) : StringTable.GetString(1247599323), extended));
                ChartPointProperties properties = chartDataPoint.GetProperties();
                // Extended mode puts the index on the element as an attribute and writes only
                // shape properties and extensions. Non-extended mode writes index,
                // invert-if-negative, bubble 3D, explosion, marker and picture options as children
                // first.
                if (extended)
                {
                    xml.WriteAttributeValue(StringTable.GetString(1247604588), chartDataPoint.Index);
                }
                else
                {
                    Write(properties, FieldState.Index, writer, extended);
                    // The invert element is written when the group type supports it or when the
                    // point stores that property. Its value comes from the point's
                    // InvertIfNegative member, not from the stored entry.
                    if (invertIfNegativeSupported || chartDataPoint.GetProperties().Contains(FieldState.InvertIfNegative))
                    {
                        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601534), false), new object[]
                        {
                            StringTable.GetString(1247260259),
                            chartDataPoint.InvertIfNegative
                        });
                    }
                    Write(properties, FieldState.Bubble3D, writer, extended);
                    Write(properties, FieldState.Explosion, writer, extended);
                    Write(properties, FieldState.Marker, writer, extended);
                    Write(properties, FieldState.PictureOptions, writer, extended);
                }
                Write(properties, FieldState.ShapeProperties, writer, extended);
                Write(properties, FieldState.Extensions, writer, extended);
                xml.WriteEndElement(Qualify(extended ? StringTable.GetString(1247599313) : StringTable.GetString(1247599323), extended));
            }
        }
    }

    /// <summary>
    /// Returns when the marker stores zero properties. Each of the four ids is then written in
    /// fixed order, and ids with a null value are skipped.
    /// </summary>
    internal static void Write(ChartMarker chartMarker, AttributeWriter2 writer, bool extended)
    {
        ChartMarkerProperties properties = chartMarker.GetProperties();
        if (properties.GetCount() == 0)
        {
            return;
        }
        writer.GetSettings().WriteStartElement(Qualify(StringTable.GetString(1247606281), extended));
        Write(properties, MarkerPropertyId.Symbol, writer, extended);
        Write(properties, MarkerPropertyId.Size, writer, extended);
        Write(properties, MarkerPropertyId.ShapeProperties, writer, extended);
        Write(properties, MarkerPropertyId.Extensions, writer, extended);
        writer.GetSettings().WriteEndElement(Qualify(StringTable.GetString(1247606281), extended));
    }

    /// <summary>
    /// Skips null error bars. Direction is left out when it is None. Bar type, value type and the
    /// end-cap flag are always written.
    /// </summary>
    internal static void Write(SeriesSource errorBars, AttributeWriter2 writer, bool extended)
    {
        if (errorBars == null)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247601027), extended));
        if (errorBars.GetDirection() != ErrorDirection.None)
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601063), extended), new object[]
            {
                StringTable.GetString(1247260259),
                EnumFormatter.ToXmlValue(errorBars.GetDirection())
            });
        }
        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601089), extended), new object[]
        {
            StringTable.GetString(1247260259),
            EnumFormatter.ToXmlValue(errorBars.GetBarType())
        });
        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601072), extended), new object[]
        {
            StringTable.GetString(1247260259),
            EnumFormatter.ToXmlValue(errorBars.GetValueType())
        });
        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601042), extended), new object[]
        {
            StringTable.GetString(1247260259),
            errorBars.GetNoEndCap()
        });
        // The plus and minus sources are each written under their own tag, through the
        // four-argument overload that matches the source's type.
        Write(Qualify(StringTable.GetString(1247024821), extended), errorBars.GetPlus().GetSource(), writer, extended);
        Write(Qualify(StringTable.GetString(1247023000), extended), errorBars.GetMinus().GetSource(), writer, extended);
        // A fixed value is written only when defined. Its element name is built from the same
        // table string used as the value attribute key.
        if (!MathUtil.IsUndefined(errorBars.GetValue()))
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247260259), extended), new object[]
            {
                StringTable.GetString(1247260259),
                errorBars.GetValue()
            });
        }
        Write(errorBars.GetFrame(), writer, extended);
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), errorBars.GetEffectList(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247601027), extended));
    }

    /// <summary>
    /// Each trendline gets its own element, so an empty list writes nothing. Its twelve properties
    /// are written in this fixed order, and null ones are skipped by the trendline switch.
    /// </summary>
    internal static void Write(IList<TrendlineModel> trendlines, AttributeWriter2 writer, bool extended)
    {
        ElementWriter4 xml = writer.GetSettings();
        foreach (TrendlineModel trendline in trendlines)
        {
            xml.WriteStartElement(Qualify(StringTable.GetString(1247600799), extended));
            ChartSeriesFormat format = trendline.GetPropertyStore();
            Write(format, TrendlinePropertyId.Name, writer, extended);
            Write(format, TrendlinePropertyId.ShapeProperties, writer, extended);
            Write(format, TrendlinePropertyId.Type, writer, extended);
            Write(format, TrendlinePropertyId.Order, writer, extended);
            Write(format, TrendlinePropertyId.Period, writer, extended);
            Write(format, TrendlinePropertyId.Forward, writer, extended);
            Write(format, TrendlinePropertyId.Backward, writer, extended);
            Write(format, TrendlinePropertyId.Intercept, writer, extended);
            Write(format, TrendlinePropertyId.DisplayRSquared, writer, extended);
            Write(format, TrendlinePropertyId.DisplayEquation, writer, extended);
            Write(format, TrendlinePropertyId.Label, writer, extended);
            Write(format, TrendlinePropertyId.Extensions, writer, extended);
            xml.WriteEndElement(Qualify(StringTable.GetString(1247600799), extended));
        }
    }

    /// <summary>
    /// Returns when the context has no view. Rotation X and right-angle axes are always written.
    /// Height and depth percent are left out at 100, and perspective at 30.
    /// </summary>
    internal static void Write(ChartContext2 context, AttributeWriter2 writer, bool extended)
    {
        ChartGroupModel view = context.GetView();
        if (view == null)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247604441), extended));
        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604471), extended), new object[]
        {
            StringTable.GetString(1247260259),
            view.GetRotationX()
        });
        Write(Qualify(StringTable.GetString(1247604517), extended), (double)view.GetHeightPercent(), 100d, xml);
        int rotationY = view.GetRotationY();
        // A pie primary group without an explicit Y rotation writes 0 instead of GetRotationY().
        // For example, a stored 20 with HasRotationY() false on a pie still writes 0.
        if (context.GetChart().GetPrimaryGroup().GetTypeCode() == ChartTypeCode.Pie && !view.HasRotationY())
        {
            rotationY = 0;
        }
        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604460), extended), new object[]
        {
            StringTable.GetString(1247260259),
            rotationY
        });
        Write(Qualify(StringTable.GetString(1247604528), extended), (double)view.GetDepthPercent(), 100d, xml);
        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604484), extended), new object[]
        {
            StringTable.GetString(1247260259),
            view.GetRightAngleAxes()
        });
        // The default comparison goes through MathUtil.AreEqual. A perspective of 30 is left out,
        // and 45 is written as a raw double.
        Write(Qualify(StringTable.GetString(1247604502), extended), (double)view.GetPerspective(), 30d, xml);
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), view.GetEffectList(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247604441), extended));
    }

    /// <summary>
    /// Skips null formats. The wrapper is still written when the list is empty. Each format gets an
    /// index child, then frame, text properties, marker, data label and extensions.
    /// </summary>
    internal static void Write(PivotFormats pivotFormats, AttributeWriter2 writer, bool extended)
    {
        if (pivotFormats == null)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247604555), extended));
        foreach (PivotFormat pivotFormat in pivotFormats.GetFormats().GetItems())
        {
            xml.WriteStartElement(Qualify(StringTable.GetString(1247604570), extended));
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604588), extended), new object[]
            {
                StringTable.GetString(1247260259),
                pivotFormat.GetIndex()
            });
            Write(pivotFormat.GetFrame(), writer, extended);
            Write(pivotFormat.GetTextProperties(), writer, extended);
            Write(pivotFormat.GetMarker(), writer, extended);
            Write(pivotFormat.GetDataLabel(), writer, extended);
            DrawingWriter.WriteItemsNamed(GetPrefix(extended), pivotFormat.GetEffectList(), writer);
            xml.WriteEndElement(Qualify(StringTable.GetString(1247604570), extended));
        }
        xml.WriteEndElement(Qualify(StringTable.GetString(1247604555), extended));
    }

    /// <summary>
    /// Skips a null source. Writes the name as element text and the format id as a value attribute,
    /// then extensions.
    /// </summary>
    internal static void Write(PivotSource pivotSource, AttributeWriter2 writer, bool extended)
    {
        if (pivotSource == null)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247604328), extended));
        xml.WriteElementString(Qualify(StringTable.GetString(1247144043), extended), pivotSource.GetName());
        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604348), extended), new object[]
        {
            StringTable.GetString(1247260259),
            pivotSource.GetFormatId()
        });
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), pivotSource.GetEffectList(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247604328), extended));
    }

    /// <summary>
    /// Skips a null unit or one without content. With unit None, only the label and extensions are
    /// written.
    /// </summary>
    internal static void Write(AxisDisplayUnit axisDisplayUnit, AttributeWriter2 writer, bool extended)
    {
        if (axisDisplayUnit == null || !axisDisplayUnit.HasContent())
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        string tag = extended ? StringTable.GetString(1247139170) : StringTable.GetString(1247603024);
        xml.WriteStartElement(Qualify(tag, extended));
        if (axisDisplayUnit.Unit != AxisBuiltInUnit.None)
        {
            // Extended mode writes a built-in unit as an attribute and writes nothing for Custom.
            // Non-extended mode writes either a built-in element or a custom element holding
            // CustomUnit in fixed format.
            if (extended)
            {
                if (axisDisplayUnit.Unit != AxisBuiltInUnit.Custom)
                {
                    xml.WriteAttribute(StringTable.GetString(1247604020), EnumFormatter.ToXmlValue(axisDisplayUnit.Unit));
                }
            }
            else if (axisDisplayUnit.Unit != AxisBuiltInUnit.Custom)
            {
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604001), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    EnumFormatter.ToXmlValue(axisDisplayUnit.Unit)
                });
            }
            else
            {
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247603991), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    FormatHelper.FormatDoubleFixed(axisDisplayUnit.CustomUnit)
                });
            }
        }
        Write(axisDisplayUnit.GetLabel(), writer, extended);
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), ((ChartElement)axisDisplayUnit).GetEffectList(), writer);
        xml.WriteEndElement(Qualify(tag, extended));
    }

    /// <summary>
    /// The log base is written only for a logarithmic scale. Orientation is always written. Maximum
    /// and minimum are written only when not IsAuto. The order is log base, orientation, maximum,
    /// minimum.
    /// </summary>
    internal static void Write(AxisScaling scaling, AttributeWriter2 writer, bool extended)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247603358), extended));
        if (scaling.Type == AxisScaleType.Logarithmic)
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604026), extended), new object[]
            {
                StringTable.GetString(1247260259),
                FormatHelper.FormatDoubleFixed(scaling.LogBase)
            });
        }
        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247136060), extended), new object[]
        {
            StringTable.GetString(1247260259),
            EnumFormatter.ToXmlValue(scaling.GetOrientation())
        });
        if (!scaling.Maximum.IsAuto)
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247136072), extended), new object[]
            {
                StringTable.GetString(1247260259),
                FormatHelper.FormatDoubleFixed(scaling.Maximum.Value)
            });
        }
        if (!scaling.Minimum.IsAuto)
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247136070), extended), new object[]
            {
                StringTable.GetString(1247260259),
                FormatHelper.FormatDoubleFixed(scaling.Minimum.Value)
            });
        }
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), ((ChartElement)scaling).GetEffectList(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247603358), extended));
    }

    /// <summary>
    /// Skips a null or empty map. Each entry gets its own element holding an index child and its
    /// text properties.
    /// </summary>
    internal static void Write(IndexedPropertyMap map, AttributeWriter2 writer, bool extended)
    {
        if (map == null || map.GetCount() == 0)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247604202), extended));
        foreach (IndexedEntry entry in map.GetEntries())
        {
            xml.WriteStartElement(Qualify(StringTable.GetString(1247604216), extended));
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604588), extended), new object[]
            {
                StringTable.GetString(1247260259),
                entry.GetIndex()
            });
            Write(entry.GetTextProperties(), writer, extended);
            xml.WriteEndElement(Qualify(StringTable.GetString(1247604216), extended));
        }
        xml.WriteEndElement(Qualify(StringTable.GetString(1247604202), extended));
    }

    /// <summary>
    /// The array must be non-null, because foreach over null throws NullReferenceException. An
    /// empty array yields a wrapper with no children, and each value becomes one child in array
    /// order.
    /// </summary>
    internal static void Write(int[] values, ElementWriter4 xml, bool extended)
    {
        xml.WriteStartElement(Qualify(StringTable.GetString(1247604232), extended));
        foreach (int value in values)
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604250), extended), new object[]
            {
                StringTable.GetString(1247260259),
                value
            });
        }
        xml.WriteEndElement(Qualify(StringTable.GetString(1247604232), extended));
    }

    /// <summary>
    /// Skips null or empty bars. Gap width is always written. The up and down frames go through the
    /// wrapper overload with writeWhenEmpty set to HasUpBars() and HasDownBars(). A present but
    /// empty frame therefore still yields an empty element pair.
    /// </summary>
    internal static void Write(ChartDataTable2 upDownBars, AttributeWriter2 writer, bool extended)
    {
        if (upDownBars == null || upDownBars.IsEmpty())
        {
            return;
        }
        writer.GetSettings().WriteStartElement(Qualify(StringTable.GetString(1247604267), extended));
        writer.GetSettings().WriteElementWithAttributes(Qualify(StringTable.GetString(1247604303), extended), new object[]
        {
            StringTable.GetString(1247260259),
            upDownBars.GetGapWidth()
        });
        Write(Qualify(StringTable.GetString(1247604280), extended), upDownBars.GetUpBars(), writer, upDownBars.HasUpBars(), extended);
        Write(Qualify(StringTable.GetString(1247604318), extended), upDownBars.GetDownBars(), writer, upDownBars.HasDownBars(), extended);
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), upDownBars.GetEffectList(), writer);
        writer.GetSettings().WriteEndElement(Qualify(StringTable.GetString(1247604267), extended));
    }

    /// <summary>
    /// The element name comes from GetValueTag for the style data's owner kind, which throws for
    /// kinds it does not map. Extended mode writes a linked-style attribute, two child values and
    /// the style data through the three-argument overload. Non-extended mode writes the primary
    /// text as a string element, then the style data with inReference true, then extensions.
    /// </summary>
    private static void Write(FormatState reference, AttributeWriter2 writer, bool extended)
    {
        ElementWriter4 xml = writer.GetSettings();
        string tag = GetValueTag(reference.GetStyleData().GetOwner(), extended);
        xml.WriteStartElement(tag);
        if (extended)
        {
            xml.WriteAttribute(StringTable.GetString(1247136171), EnumFormatter.ToXmlValue(reference.GetLinkedStyle()));
            Write(Qualify(StringTable.GetString(1247024241), extended), reference.GetOrCreatePrimary(), xml);
            Write(Qualify(StringTable.GetString(1247603762), extended), reference.GetOrCreateSecondary(), xml);
            Write(reference.GetStyleData(), xml, extended);
        }
        else
        {
            xml.WriteElementString(Qualify(StringTable.GetString(1247024241), extended), reference.GetOrCreatePrimary().GetText());
            Write(reference.GetStyleData(), writer, true, extended);
            DrawingWriter.WriteItemsNamed(GetPrefix(extended), reference.GetEffectList(), writer);
        }
        xml.WriteEndElement(tag);
    }

    /// <summary>
    /// Skips a null formula or empty text. The kind attribute is written only when the kind is not
    /// 0, and it must come before the text. The parameterless WriteEndElement closes the tag opened
    /// here.
    /// </summary>
    private static void Write(string tag, ChartFormulaData formula, ElementWriter4 xml)
    {
        if (formula == null || !StringHelper.HasValue(formula.GetText()))
        {
            return;
        }
        xml.WriteStartElement(tag);
        if ((int)formula.GetKind() != 0)
        {
            xml.WriteAttribute(StringTable.GetString(1247079222), EnumFormatter.ToXmlValue(formula.GetKind()));
        }
        xml.WriteText(formula.GetText());
        xml.WriteEndElement();
    }

    /// <summary>
    /// Maps the owner kind to a tag. Data is allowed only in extended mode, and every other kind,
    /// including None, throws ArgumentException. For example, Data with extended false throws.
    /// </summary>
    private static string GetValueTag(AxisKind2 kind, bool extended)
    {
        switch (kind)
        {
            case AxisKind2.String:
                return Qualify(StringTable.GetString(1247603835), extended);
            case AxisKind2.Number:
                return Qualify(StringTable.GetString(1247601584), extended);
            case AxisKind2.MultiLevel:
                return Qualify(extended ? StringTable.GetString(1247601605) : StringTable.GetString(1247601618), extended);
            case AxisKind2.Data:
                if (extended)
                {
                    return Qualify(StringTable.GetString(1247601639), extended);
                }
                throw new ArgumentException(StringTable.GetString(1247593878));
            default:
                throw new ArgumentException(StringTable.GetString(1247593878));
        }
    }

    /// <summary>
    /// Skips null caches, a segment count of 0 or less, and owner None. A number cache with segment
    /// text gets a format element before the count element.
    /// </summary>
    internal static void Write(string tag, NodeCollection2 cache, AttributeWriter2 writer, bool extended)
    {
        if (cache == null || cache.GetSegmentCount() <= 0 || cache.GetOwner() == AxisKind2.None)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(tag);
        if (cache.GetOwner() == AxisKind2.Number && StringHelper.HasValue(cache.GetSegmentText()))
        {
            xml.WriteElementString(Qualify(StringTable.GetString(1247604070), extended), cache.GetSegmentText());
        }
        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601571), extended), new object[]
        {
            StringTable.GetString(1247260259),
            cache.GetSegmentCount()
        });
        // Multi-level caches go through the row writer. Other caches write one point per index
        // from 0 to GetSegmentCount() minus 1. Null slots are skipped, but the count element still
        // states the full count. For example, count 3 with slot 1 null writes two points under a
        // count of 3.
        if (cache.GetOwner() == AxisKind2.MultiLevel)
        {
            Write(cache, xml, extended);
        }
        else
        {
            for (int i = 0; i < cache.GetSegmentCount(); i++)
            {
                DataPoint point = cache[i];
                if (point != null)
                {
                    Write(point, xml, extended);
                }
            }
        }
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), cache.GetEffectList(), writer);
        xml.WriteEndElement(tag);
    }

    /// <summary>
    /// Works out the tag from the owner and the inReference flag, then calls the public cache
    /// writer.
    /// </summary>
    private static void Write(NodeCollection2 cache, AttributeWriter2 writer, bool inReference, bool extended)
    {
        Write(GetCacheTag(cache, inReference, extended), cache, writer, extended);
    }

    /// <summary>
    /// String and Number caches choose between two tag names by inReference. A multi-level cache
    /// outside a reference in non-extended mode takes one unqualified table string. Any other owner
    /// throws ArgumentException.
    /// </summary>
    private static string GetCacheTag(NodeCollection2 cache, bool inReference, bool extended)
    {
        switch (cache.GetOwner())
        {
            case AxisKind2.String:
                return Qualify(inReference ? StringTable.GetString(1247603753) : StringTable.GetString(1247600962), extended);
            case AxisKind2.Number:
                return Qualify(inReference ? StringTable.GetString(1247603738) : StringTable.GetString(1247600957), extended);
            case AxisKind2.MultiLevel:
                if (!inReference && !extended)
                {
                    return StringTable.GetString(1247593830);
                }
                return Qualify(StringTable.GetString(1247601662), extended);
            default:
                throw new ArgumentException(StringTable.GetString(1247593795));
        }
    }

    /// <summary>
    /// Extended mode takes the row count from the segment list. Non-extended mode takes the longest
    /// argument list over all points. For example, points with 2 and 3 arguments give 3 rows, and
    /// row 2 then holds only the longer point.
    /// </summary>
    private static void Write(NodeCollection2 cache, ElementWriter4 xml, bool extended)
    {
        int count = 0;
        if (extended)
        {
            count = cache.GetSegments().Count;
        }
        else
        {
            foreach (DataPoint point in cache)
            {
                count = Math.Max(((ReversedNameList)(object)point).GetArguments().Count, count);
            }
        }
        // One row element is written per row, even when no field has a value in it.
        for (int row = 0; row < count; row++)
        {
            xml.WriteStartElement(Qualify(StringTable.GetString(1247158366), extended));
            // A non-null segment at this row adds count, format code and name attributes. These
            // must be written before any child element is opened.
            if (extended)
            {
                Run2 segment = cache.GetSegments()[row];
                if (segment != null)
                {
                    xml.WriteAttributeValue(StringTable.GetString(1247601571), segment.GetCount());
                    xml.WriteAttribute(StringTable.GetString(1247604070), segment.GetFormatCode());
                    xml.WriteAttribute(StringTable.GetString(1247144043), segment.GetName());
                }
            }
            // Levels run from 0 to GetMaxIndex() inclusive. Each slot is cast to FieldCode4. A
            // level contributes to the row only when it is non-null and has a non-null argument at
            // that row.
            for (int level = 0; level <= cache.GetMaxIndex(); level++)
            {
                FieldCode4 field = (FieldCode4)(object)cache[level];
                if (field != null && field.GetArguments().Count > row && field.GetArguments()[row] != null)
                {
                    xml.WriteStartElement(Qualify(StringTable.GetString(1247037521), extended));
                    xml.WriteAttributeValue(StringTable.GetString(1247604588), field.GetIndex());
                    if (extended)
                    {
                        // Extended mode writes the argument as text. It is cast to string for a
                        // multi-level owner, and otherwise cast to double and formatted
                        // invariantly. Non-extended mode always casts to string.
                        xml.WriteText((cache.GetOwner() == AxisKind2.MultiLevel) ? ((string)field.GetArguments()[row]) : FormatHelper.FormatDoubleInvariant((double)field.GetArguments()[row]));
                    }
                    else
                    {
                        xml.WriteElementString(Qualify(StringTable.GetString(1247024129), extended), (string)field.GetArguments()[row]);
                    }
                    xml.WriteEndElement(Qualify(StringTable.GetString(1247037521), extended));
                }
            }
            xml.WriteEndElement(Qualify(StringTable.GetString(1247158366), extended));
        }
    }

    /// <summary>
    /// Skips points of kind None. String points write their text. Number points are cast to
    /// GridTick and may add a format attribute.
    /// </summary>
    private static void Write(DataPoint point, ElementWriter4 xml, bool extended)
    {
        if (point.GetKind() == AxisKind2.None)
        {
            return;
        }
        xml.WriteStartElement(Qualify(StringTable.GetString(1247037521), extended));
        xml.WriteAttributeValue(StringTable.GetString(1247604588), point.GetIndex());
        if (point.GetKind() == AxisKind2.String)
        {
            xml.WriteElementString(Qualify(StringTable.GetString(1247024129), extended), point.Text());
        }
        if (point.GetKind() == AxisKind2.Number)
        {
            GridTick tick = (GridTick)(object)point;
            // The format attribute goes after the index attribute and before the value child,
            // because attributes must be written before the element has content.
            if (StringHelper.HasValue(tick.GetFormatCode()))
            {
                xml.WriteAttribute(StringTable.GetString(1247604070), tick.GetFormatCode());
            }
            // A NaN value is written as a fixed table string. Any other value is written with
            // fixed formatting.
            xml.WriteElementString(Qualify(StringTable.GetString(1247024129), extended), double.IsNaN(tick.MaxIndex()) ? StringTable.GetString(1247165699) : FormatHelper.FormatDoubleFixed(tick.MaxIndex()));
        }
        xml.WriteEndElement(Qualify(StringTable.GetString(1247037521), extended));
    }

    /// <summary>
    /// Factor is left out. Any other mode is written as an element whose value attribute holds the
    /// enum's XML value.
    /// </summary>
    private static void Write(LayoutMode mode, ElementWriter4 xml, string name)
    {
        if (mode == LayoutMode.Factor)
        {
            return;
        }
        xml.WriteElementWithAttributes(name, new object[]
        {
            StringTable.GetString(1247260259),
            EnumFormatter.ToXmlValue(mode)
        });
    }

    /// <summary>
    /// Skips entries without content. Writes the index, then the hidden flag only when true, then
    /// text properties and extensions.
    /// </summary>
    private static void Write(ChartLegendEntry legendEntry, AttributeWriter2 writer, bool extended)
    {
        if (!legendEntry.HasContent())
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247604627), extended));
        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604588), extended), new object[]
        {
            StringTable.GetString(1247260259),
            legendEntry.GetIndex()
        });
        Write(Qualify(StringTable.GetString(1247603302), extended), legendEntry.IsHidden, xml);
        Write(legendEntry.GetTextProperties(), writer, extended);
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), ((ChartElement)legendEntry).GetEffectList(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247604627), extended));
    }

    /// <summary>
    /// Returns for null labels, and for hidden labels in extended mode, because the collection
    /// writer lists those separately. The element name differs by mode.
    /// </summary>
    private static void Write(ChartDataLabel chartDataLabel, AttributeWriter2 writer, bool extended)
    {
        if (chartDataLabel == null || (extended && chartDataLabel.IsHidden))
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(extended ? StringTable.GetString(1247601377) : StringTable.GetString(1247604539), extended));
        // Extended mode puts the index and an optional position on the element as attributes. In
        // non-extended mode both come out of the property writer as child elements.
        if (extended)
        {
            xml.WriteAttributeValue(StringTable.GetString(1247604588), chartDataLabel.Index);
            object position = chartDataLabel.GetProperties().GetValue(DataLabelFlag.Position);
            if (position != null)
            {
                xml.WriteAttribute(StringTable.GetString(1247158299), EnumFormatter.ToXmlValue((ChartDataLabelPosition)position));
            }
        }
        // The label's own hidden flag is passed on, so hidden labels leave out text, position and
        // show flags in non-extended mode.
        Write(GetPrefix(extended), chartDataLabel.GetProperties(), writer, extended, chartDataLabel.IsHidden);
        xml.WriteEndElement(Qualify(extended ? StringTable.GetString(1247601377) : StringTable.GetString(1247604539), extended));
    }

    /// <summary>
    /// Writes the properties in the order the mode needs, skipping any with a null value. For
    /// example, a hidden label in non-extended mode writes index, delete, layout, number format,
    /// shape properties, text properties, separator, leader-line flag, leader lines and extensions.
    /// </summary>
    private static void Write(string prefix, DataLabelProperties properties, AttributeWriter2 writer, bool extended, bool hidden)
    {
        if (!extended)
        {
            Write(prefix, properties, DataLabelFlag.Index, writer, extended);
            Write(prefix, properties, DataLabelFlag.Delete, writer, extended);
            Write(prefix, properties, DataLabelFlag.Layout, writer, extended);
            if (!hidden)
            {
                Write(prefix, properties, DataLabelFlag.Text, writer, extended);
            }
        }
        Write(prefix, properties, DataLabelFlag.NumberFormat, writer, extended);
        Write(prefix, properties, DataLabelFlag.ShapeProperties, writer, extended);
        Write(prefix, properties, DataLabelFlag.TextProperties, writer, extended);
        // Extended mode folds the three show flags into one visibility element. Non-extended mode
        // writes position and each show flag as its own element, and only for labels that are not
        // hidden.
        if (extended)
        {
            WriteVisibility(prefix, properties, writer);
        }
        else if (!hidden)
        {
            Write(prefix, properties, DataLabelFlag.Position, writer, extended);
            Write(prefix, properties, DataLabelFlag.ShowLegendKey, writer, extended);
            Write(prefix, properties, DataLabelFlag.ShowValue, writer, extended);
            Write(prefix, properties, DataLabelFlag.ShowCategoryName, writer, extended);
            Write(prefix, properties, DataLabelFlag.ShowSeriesName, writer, extended);
            Write(prefix, properties, DataLabelFlag.ShowPercentage, writer, extended);
            Write(prefix, properties, DataLabelFlag.ShowBubbleSize, writer, extended);
        }
        Write(prefix, properties, DataLabelFlag.Separator, writer, extended);
        if (!extended)
        {
            Write(prefix, properties, DataLabelFlag.ShowLeaderLines, writer, extended);
            Write(prefix, properties, DataLabelFlag.LeaderLines, writer, extended);
        }
        Write(prefix, properties, DataLabelFlag.Extensions, writer, extended);
    }

    /// <summary>
    /// Writes a second group of label properties in fixed order, always with the non-extended flag.
    /// Only the prefix passed in decides the names built from the prefix format strings.
    /// </summary>
    internal static void Write(string prefix, DataLabelProperties properties, AttributeWriter2 writer)
    {
        Write(prefix, properties, DataLabelFlag.Layout, writer, false);
        Write(prefix, properties, DataLabelFlag.FieldTable, writer, false);
        Write(prefix, properties, DataLabelFlag.TextProperties, writer, false);
        Write(prefix, properties, DataLabelFlag.SourceLinks, writer, false);
        Write(prefix, properties, DataLabelFlag.ShowDataLabelsRange, writer, false);
        Write(prefix, properties, DataLabelFlag.ShowLeaderLines, writer, false);
        Write(prefix, properties, DataLabelFlag.LeaderLines, writer, false);
        Write(prefix, properties, DataLabelFlag.AutoCategoryLabel, writer, false);
    }

    /// <summary>
    /// Reads the series-name, category-name and value flags. It writes the visibility element when
    /// at least one is non-null, and passes all three values as the attribute list, including any
    /// null ones.
    /// </summary>
    private static void WriteVisibility(string prefix, DataLabelProperties properties, AttributeWriter2 writer)
    {
        object seriesName = properties.GetValue(DataLabelFlag.ShowSeriesName);
        object categoryName = properties.GetValue(DataLabelFlag.ShowCategoryName);
        object value = properties.GetValue(DataLabelFlag.ShowValue);
        if (seriesName != null || categoryName != null || value != null)
        {
            writer.GetSettings().WriteElementWithAttributes(string.Format(StringTable.GetString(1247593765), prefix), new object[]
            {
                StringTable.GetString(1247601133),
                seriesName,
                StringTable.GetString(1247601116),
                categoryName,
                StringTable.GetString(1247080929),
                value
            });
        }
    }

    /// <summary>
    /// Returns for a null value. Flags that are not handled by a case also write nothing. Most
    /// element names come from table format strings filled with the prefix, not from Qualify.
    /// </summary>
    private static void Write(string prefix, DataLabelProperties properties, DataLabelFlag flag, AttributeWriter2 writer, bool extended)
    {
        ElementWriter4 xml = writer.GetSettings();
        object value = properties.GetValue(flag);
        if (value == null)
        {
            return;
        }
        switch (flag)
        {
            default:
                return;
            case DataLabelFlag.Delete:
                xml.WriteElementWithAttributes(string.Format(StringTable.GetString(1247593736), prefix), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case DataLabelFlag.Position:
                xml.WriteElementWithAttributes(string.Format(StringTable.GetString(1247593727), prefix), new object[]
                {
                    StringTable.GetString(1247260259),
                    EnumFormatter.ToXmlValue((ChartDataLabelPosition)value)
                });
                return;
            case DataLabelFlag.Index:
                xml.WriteElementWithAttributes(string.Format(StringTable.GetString(1247593709), prefix), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            // A null value already returned above, so the layout writer's empty-element branch is
            // not reached from here.
            case DataLabelFlag.Layout:
                Write(prefix, (ChartLayoutData)value, writer, extended);
                return;
            case DataLabelFlag.NumberFormat:
                Write((StyleKey)value, xml, extended);
                return;
            case DataLabelFlag.Separator:
                xml.WriteElementString(string.Format(StringTable.GetString(1247593695), prefix), (string)value);
                return;
            case DataLabelFlag.ShowBubbleSize:
                xml.WriteElementWithAttributes(string.Format(StringTable.GetString(1247593667), prefix), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case DataLabelFlag.ShowCategoryName:
                xml.WriteElementWithAttributes(string.Format(StringTable.GetString(1247593642), prefix), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case DataLabelFlag.ShowLegendKey:
                xml.WriteElementWithAttributes(string.Format(StringTable.GetString(1247593628), prefix), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case DataLabelFlag.ShowPercentage:
                xml.WriteElementWithAttributes(string.Format(StringTable.GetString(1247593604), prefix), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case DataLabelFlag.ShowSeriesName:
                xml.WriteElementWithAttributes(string.Format(StringTable.GetString(1247593582), prefix), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case DataLabelFlag.ShowValue:
                xml.WriteElementWithAttributes(string.Format(StringTable.GetString(1247593552), prefix), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case DataLabelFlag.ShowLeaderLines:
                xml.WriteElementWithAttributes(string.Format(StringTable.GetString(1247593542), prefix), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case DataLabelFlag.ShowDataLabelsRange:
                xml.WriteElementWithAttributes(string.Format(StringTable.GetString(1247593516), prefix), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            // The shape frame is written with the caller's prefix as its outer name. Leader lines
            // go through the wrapper overload with writeWhenEmpty false, so an empty frame is
            // skipped.
            case DataLabelFlag.ShapeProperties:
                Write((ChartFrame)value, writer, extended, prefix);
                return;
            case DataLabelFlag.FieldTable:
                ReportWriter.WriteReport(prefix, (IDocumentStyles)value, writer);
                return;
            case DataLabelFlag.Text:
                Write((ShapeContent)value, writer, extended);
                return;
            case DataLabelFlag.TextProperties:
                Write((ShapeTextContent)value, writer, extended);
                return;
            case DataLabelFlag.LeaderLines:
                Write(string.Format(StringTable.GetString(1247593486), prefix), (ChartFrame)value, writer, false, extended);
                return;
            case DataLabelFlag.AutoCategoryLabel:
                xml.WriteElementWithAttributes(string.Format(StringTable.GetString(1247591408), prefix), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case DataLabelFlag.SourceLinks:
                {
                    List<string> sourceLinks = (List<string>)value;
                    Write(prefix, sourceLinks, writer.GetSettings());
                    return;
                }
            case DataLabelFlag.Extensions:
                DrawingWriter.WriteItemsNamed(GetPrefix(extended), (StringKeyedDictionary<DocumentEntry>)value, writer);
                return;
        }
    }

    /// <summary>
    /// Skips null or empty lists. Each link is written through WriteValueElement inside one
    /// prefixed wrapper, in list order.
    /// </summary>
    private static void Write(string prefix, List<string> sourceLinkList, ElementWriter4 xml)
    {
        if (sourceLinkList == null || sourceLinkList.Count == 0)
        {
            return;
        }
        string tag = string.Format(StringTable.GetString(1247591397), prefix);
        xml.WriteStartElement(tag);
        foreach (string sourceLink in sourceLinkList)
        {
            xml.WriteValueElement(sourceLink);
        }
        xml.WriteEndElement(tag);
    }

    /// <summary>
    /// Returns for null values and for ids without a case. Element names here come from Qualify
    /// with the mode, unlike the prefix format strings in the data-label switch.
    /// </summary>
    private static void Write(ChartPointProperties dataPointProperties, FieldState id, AttributeWriter2 writer, bool extended)
    {
        object value = dataPointProperties.GetValue(id);
        if (value == null)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        switch (id)
        {
            default:
                return;
            case FieldState.Index:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604588), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case FieldState.Explosion:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601550), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case FieldState.InvertIfNegative:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601534), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case FieldState.Bubble3D:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601565), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case FieldState.Marker:
                Write((ChartMarker)value, writer, extended);
                return;
            case FieldState.ShapeProperties:
                Write((ChartFrame)value, writer, extended);
                return;
            case FieldState.PictureOptions:
                Write((ChartDataTable)value, xml, extended);
                return;
            case FieldState.Extensions:
                DrawingWriter.WriteItemsNamed(GetPrefix(extended), (StringKeyedDictionary<DocumentEntry>)value, writer);
                return;
        }
    }

    /// <summary>
    /// Returns for null values. The symbol is cast to MarkerSymbol and written as its XML value.
    /// The size is written as the stored value.
    /// </summary>
    private static void Write(ChartMarkerProperties markerProperties, MarkerPropertyId id, AttributeWriter2 writer, bool extended)
    {
        object value = markerProperties.GetValue(id);
        if (value == null)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        switch (id)
        {
            default:
                return;
            case MarkerPropertyId.Symbol:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1246957007), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    EnumFormatter.ToXmlValue((MarkerSymbol)value)
                });
                return;
            case MarkerPropertyId.Size:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247183844), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case MarkerPropertyId.ShapeProperties:
                Write((ChartFrame)value, writer, extended);
                return;
            case MarkerPropertyId.Extensions:
                DrawingWriter.WriteItemsNamed(GetPrefix(extended), (StringKeyedDictionary<DocumentEntry>)value, writer);
                return;
        }
    }

    /// <summary>
    /// Returns for null values and ids without a case. The name becomes element text, the type goes
    /// through the enum formatter, the label uses the title writer, and numeric and flag values are
    /// written as stored.
    /// </summary>
    private static void Write(ChartSeriesFormat format, TrendlinePropertyId id, AttributeWriter2 writer, bool extended)
    {
        object value = format.GetValue(id);
        if (value == null)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        switch (id)
        {
            default:
                return;
            case TrendlinePropertyId.Backward:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247600915), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case TrendlinePropertyId.DisplayEquation:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247600893), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case TrendlinePropertyId.DisplayRSquared:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247600908), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case TrendlinePropertyId.Forward:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247600872), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case TrendlinePropertyId.Intercept:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247600858), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case TrendlinePropertyId.Name:
                xml.WriteElementString(Qualify(StringTable.GetString(1247144043), extended), (string)value);
                return;
            case TrendlinePropertyId.Order:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247600842), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case TrendlinePropertyId.Period:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247024777), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
                return;
            case TrendlinePropertyId.ShapeProperties:
                Write((ChartFrame)value, writer, extended);
                return;
            case TrendlinePropertyId.Label:
                Write((ChartTitleData)value, writer, extended);
                return;
            case TrendlinePropertyId.Type:
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247600811), extended), new object[]
                {
                    StringTable.GetString(1247260259),
                    EnumFormatter.ToXmlValue((TrendKind)value)
                });
                return;
            case TrendlinePropertyId.Extensions:
                DrawingWriter.WriteItemsNamed(GetPrefix(extended), (StringKeyedDictionary<DocumentEntry>)value, writer);
                return;
        }
    }

    /// <summary>
    /// Skips a null label. Writes layout, number format, text, frame, text properties and
    /// extensions in that order. The layout block is written even when GetLayout() is null, as an
    /// empty element.
    /// </summary>
    private static void Write(ChartTitleData label, AttributeWriter2 writer, bool extended)
    {
        if (label == null)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247600838), extended));
        Write(GetPrefix(extended), label.GetLayout(), writer, extended);
        Write(label.GetNumberFormat(), xml, extended);
        Write(label.GetText(), writer, extended);
        Write(label.GetFrame(), writer, extended);
        Write(label.GetTextProperties(), writer, extended);
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), label.GetEffectList(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247600838), extended));
    }

    /// <summary>
    /// Writes the element only when the value differs from the default according to
    /// MathUtil.AreEqual. The written value is the raw double.
    /// </summary>
    private static void Write(string name, double value, double defaultValue, ElementWriter4 xml)
    {
        if (!MathUtil.AreEqual(value, defaultValue))
        {
            xml.WriteElementWithAttributes(name, new object[]
            {
                StringTable.GetString(1247260259),
                value
            });
        }
    }

    /// <summary>
    /// The element name depends on the mode, and only non-extended mode writes a layout block.
    /// Frame comes before text properties and text here, while the axis writer puts text first.
    /// </summary>
    private static void Write(ChartAxisData gridlines, AttributeWriter2 writer, bool extended)
    {
        if (gridlines == null)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        string tag = extended ? StringTable.GetString(1247603957) : StringTable.GetString(1247603968);
        xml.WriteStartElement(Qualify(tag, extended));
        if (!extended)
        {
            Write(GetPrefix(extended), gridlines.GetLayout(), writer, extended);
        }
        Write(gridlines.GetFrame(), writer, extended);
        Write(gridlines.GetTextProperties(), writer, extended);
        Write(gridlines.GetText(), writer, extended);
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), ((ChartElement)gridlines).GetEffectList(), writer);
        xml.WriteEndElement(Qualify(tag, extended));
    }

    /// <summary>
    /// Always writes each series formula with the extended flag set, whatever mode the group itself
    /// uses. The group id goes on the element as an attribute.
    /// </summary>
    internal static void Write(ChartSeriesGroup seriesGroup, AttributeWriter2 writer, bool extended)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247083293), extended));
        xml.WriteAttributeValue(StringTable.GetString(1247139446), seriesGroup.GetId());
        foreach (ChartSeriesHolder holder in seriesGroup.GetSeries())
        {
            Write(holder.GetFormula(), writer, true);
        }
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), seriesGroup.GetEffectList(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247083293), extended));
    }

    /// <summary>
    /// The index is an attribute, and the frame is written only when present.
    /// </summary>
    internal static void Write(ChartSeriesCollection2 series, AttributeWriter2 writer, bool extended)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247600783), extended));
        xml.WriteAttributeValue(StringTable.GetString(1247604588), series.GetIndex());
        if (series.GetFrame() != null)
        {
            Write(series.GetFrame(), writer, extended);
        }
        DrawingWriter.WriteItemsNamed(GetPrefix(extended), series.GetEffectList(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247600783), extended));
    }

    internal static void Write(string startTag, AxisTickMark tickMark, StringKeyedDictionary<DocumentEntry> extensions, AttributeWriter2 writer, bool extended)
    {
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(startTag, extended));
        // The same enum value goes under a different attribute name in each mode. Extensions are
        // written only in extended mode.
        xml.WriteAttribute(extended ? StringTable.GetString(1247136171) : StringTable.GetString(1247260259), EnumFormatter.ToXmlValue(tickMark));
        if (extended)
        {
            DrawingWriter.WriteItemsNamed(GetPrefix(extended), extensions, writer);
        }
        xml.WriteEndElement(Qualify(startTag, extended));
    }

    /// <summary>
    /// Skips null or empty sets. Always uses the extended prefix. The three borders are written in
    /// fixed order under their own table names.
    /// </summary>
    internal static void Write(BorderSet4 borders, AttributeWriter2 writer)
    {
        if (borders == null || borders.IsEmpty())
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247600725), true));
        Write(StringTable.GetString(1247600762), borders.GetPrimaryBorder(), writer);
        Write(StringTable.GetString(1247600747), borders.GetSecondaryBorder(), writer);
        Write(StringTable.GetString(1247600740), borders.GetTertiaryBorder(), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247600725), true));
    }

    /// <summary>
    /// Skips a null color. Otherwise it wraps ChartXmlWriter3.WriteChartElement output in an
    /// element with the extended prefix.
    /// </summary>
    internal static void Write(string name, ColorSource color, AttributeWriter2 writer)
    {
        if (color == null)
        {
            return;
        }
        writer.GetSettings().WriteStartElement(Qualify(name, true));
        ChartXmlWriter3.WriteChartElement(color, writer);
        writer.GetSettings().WriteEndElement(Qualify(name, true));
    }

    /// <summary>
    /// Returns when no properties are stored. Grouping, order and hole size are written only when
    /// present.
    /// </summary>
    internal static void Write(ChartData data, AttributeWriter2 writer)
    {
        if (data.GetCount() == 0)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247602605), true));
        object value = data.GetValue(ChartDataPropertyId.Grouping);
        if (value != null)
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247600699), true), new object[]
            {
                StringTable.GetString(1247260259),
                EnumFormatter.ToXmlValue((ReadMode)value)
            });
        }
        value = data.GetValue(ChartDataPropertyId.Order);
        if (value != null)
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247600675), true), new object[]
            {
                StringTable.GetString(1247260259),
                EnumFormatter.ToXmlValue((StepKind2)value)
            });
        }
        // This element always receives five name and value pairs, including any null values
        // GetValue returns.
        xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247601212), true), new object[]
        {
            StringTable.GetString(1247602590),
            data.GetValue(ChartDataPropertyId.MarkerSize),
            StringTable.GetString(1247602561),
            data.GetValue(ChartDataPropertyId.GapWidth),
            StringTable.GetString(1247602546),
            data.GetValue(ChartDataPropertyId.Overlap),
            StringTable.GetString(1247602529),
            data.GetValue(ChartDataPropertyId.TextFormat),
            StringTable.GetString(1247602519),
            data.GetValue(ChartDataPropertyId.FirstSliceAngle)
        });
        // Only the presence of a title is recorded, as an empty element. Its value is not written.
        value = data.GetValue(ChartDataPropertyId.Title);
        if (value != null)
        {
            xml.WriteEmptyElement(Qualify(StringTable.GetString(1247602682), true));
        }
        Write((AxisScaleSpec)data.GetValue(ChartDataPropertyId.ScaleSpec), writer);
        value = data.GetValue(ChartDataPropertyId.HoleSize);
        if (value != null)
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247600651), true), new object[]
            {
                StringTable.GetString(1247602618),
                EnumFormatter.ToXmlValue((OutputKind)value)
            });
        }
        Write((List<int>)data.GetValue(ChartDataPropertyId.Steps), xml);
        DrawingWriter.WriteItemsNamed(GetPrefix(true), (StringKeyedDictionary<DocumentEntry>)data.GetValue(ChartDataPropertyId.Extensions), writer);
        xml.WriteEndElement(Qualify(StringTable.GetString(1247602605), true));
    }

    /// <summary>
    /// Skips a null or empty spec. The mode and any automatic bounds become attributes of the open
    /// element, so they must come before the element children. The primary value wins, and
    /// secondary is read only when primary is null.
    /// </summary>
    private static void Write(AxisScaleSpec scaleSpec, AttributeWriter2 writer)
    {
        if (scaleSpec == null || scaleSpec.GetCount() == 0)
        {
            return;
        }
        ElementWriter4 xml = writer.GetSettings();
        xml.WriteStartElement(Qualify(StringTable.GetString(1247602664), true));
        object value = scaleSpec.GetValue(PropertyId2.Mode);
        if (value != null)
        {
            xml.WriteAttribute(StringTable.GetString(1247602496), EnumFormatter.ToXmlValue((ToggleValue)value));
        }
        Write(StringTable.GetString(1247602475), (AxisBoundData)scaleSpec.GetValue(PropertyId2.Lower), xml);
        Write(StringTable.GetString(1247103445), (AxisBoundData)scaleSpec.GetValue(PropertyId2.Upper), xml);
        value = scaleSpec.GetValue(PropertyId2.Primary);
        if (value != null)
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247602459), true), new object[]
            {
                StringTable.GetString(1247260259),
                value
            });
        }
        else
        {
            value = scaleSpec.GetValue(PropertyId2.Secondary);
            if (value != null)
            {
                xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247602453), true), new object[]
                {
                    StringTable.GetString(1247260259),
                    value
                });
            }
        }
        xml.WriteEndElement(Qualify(StringTable.GetString(1247602664), true));
    }

    /// <summary>
    /// An unset or null bound writes nothing. An automatic bound adds an attribute to the currently
    /// open element. Any other bound writes an element with the bound's value as its attribute
    /// list.
    /// </summary>
    internal static void Write(string name, AxisBoundData bound, ElementWriter4 xml)
    {
        if (bound != null && !bound.IsUnset())
        {
            if (bound.IsAuto())
            {
                xml.WriteAttribute(name, StringTable.GetString(1247159308));
                return;
            }
            xml.WriteElementWithAttributes(name, bound.GetValue());
        }
    }

    /// <summary>
    /// Unlike the AxisBoundData overload, this one has no unset check and no null check. Auto
    /// becomes an attribute on the open element, and anything else becomes an element.
    /// </summary>
    internal static void Write(string name, AxisBound axisBound, ElementWriter4 xml)
    {
        if (axisBound.IsAuto)
        {
            xml.WriteAttribute(name, StringTable.GetString(1247159308));
            return;
        }
        xml.WriteElementWithAttributes(name, axisBound.Value);
    }

    /// <summary>
    /// Skips null or empty lists. Each step is written as an index-named child in list order.
    /// </summary>
    private static void Write(List<int> steps, ElementWriter4 xml)
    {
        if (steps == null || steps.Count == 0)
        {
            return;
        }
        xml.WriteStartElement(Qualify(StringTable.GetString(1247602650), true));
        foreach (int step in steps)
        {
            xml.WriteElementWithAttributes(Qualify(StringTable.GetString(1247604588), true), new object[]
            {
                StringTable.GetString(1247260259),
                step
            });
        }
        xml.WriteEndElement(Qualify(StringTable.GetString(1247602650), true));
    }

    /// <summary>
    /// Resolves the prefix from the mode and then combines it with the name.
    /// </summary>
    internal static string Qualify(string name, bool extended)
    {
        return Qualify(GetPrefix(extended), name);
    }

    internal static string Qualify(string prefix, string name)
    {
        // Fills a table format string with the prefix and the name, so every qualified name is
        // built the same way.
        return string.Format(StringTable.GetString(1247188995), prefix, name);
    }

    /// <summary>
    /// Returns one of two table strings. false selects the first and true the second, and every
    /// mode-dependent name in this class goes through here.
    /// </summary>
    internal static string GetPrefix(bool extended)
    {
        if (!extended)
        {
            return StringTable.GetString(1247031683);
        }
        return StringTable.GetString(1247210667);
    }
}
