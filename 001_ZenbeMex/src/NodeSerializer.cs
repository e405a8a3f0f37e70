/*
 * Writes text body content through the context's ElementWriter3. Each method opens an element,
 * writes attributes, then child elements in a fixed order. WriteRoot dispatches by shape type to
 * WriteNamedNode or WriteCharacterProperties. A text body is written as body properties, list
 * style, then paragraphs; each paragraph as attributes, content items, then end run properties.
 * Run properties, paragraph attribute sets and bullets each have their own writer, and composite
 * items recurse into WriteContentItems. Strict compatibility mode, read from
 * context.GetResolver(), changes element names, the math namespace and number formatting.
 */
using System;
using System.Collections.Generic;

internal static class NodeSerializer
{
	internal static void WriteRoot(TextFrameShape shape, IDocumentContext2 context)
	{
		// Strict mode is read once here and only picks the body element name in the TextFrame
		// branch.
		bool isStrict = context.GetResolver() == CompatMode.Strict;
		ElementWriter3 writer = context.GetLoader();
		RenderState5 state = shape.GetLayoutInfo();
		// A shape without layout info writes nothing, not even a wrapper element.
		bool flag = state == null;
		if (flag)
		{
			return;
		}
		switch (shape.GetShapeType())
		{
			// A plain shape writes the borders text body inside a wrapper. An empty marker element
			// follows it only when the state is visible.
			case ShapeType2.Shape:
				writer.WriteStartElement(StringTable2.Lookup(-2076341011));
				WriteNamedNode(StringTable2.Lookup(-2076340456), state.GetOrCreateBorders(), context);
				if (state.IsVisible())
				{
					writer.WriteEmptyElement(StringTable2.Lookup(-2076340471));
				}
				writer.WriteEndElement(StringTable2.Lookup(-2076341011));
				return;
			case ShapeType2.TextFrame:
				WriteCharacterProperties(isStrict ? StringTable2.Lookup(-2076340434) : StringTable2.Lookup(-2076340417), state.GetOrCreateBorders().GetBodyProperties(), context);
				return;
			// Any other shape type throws ArgumentException before anything is written.
			default:
				throw new ArgumentException(StringTable2.Lookup(-2076341307));
		}
	}

	internal static void WriteNamedNode(string elementName, BlockContainer2 container, IDocumentContext2 context)
	{
		// A null container writes nothing. Otherwise body properties, list style and paragraphs
		// are written in that order, with paragraphs kept in list order.
		bool flag = container == null;
		if (!flag)
		{
			ElementWriter3 writer = context.GetLoader();
			writer.WriteStartElement(elementName);
			WriteCharacterProperties(StringTable2.Lookup(-2076319645), container.GetBodyProperties(), context);
			WriteParagraphFormat(container.GetListStyle(), context);
			foreach (NodeReference2 paragraph in container.GetParagraphs())
			{
				WriteParagraph(paragraph, context);
			}
			writer.WriteEndElement(elementName);
		}
	}

	internal static void WriteParagraph(NodeReference2 paragraph, IDocumentContext2 context)
	{
		ElementWriter3 writer = context.GetLoader();
		// Paragraph attributes come before content items; an empty attribute set is dropped by
		// WriteAttributeSet.
		writer.WriteStartElement(StringTable2.Lookup(-2076340386));
		WriteAttributeSet(StringTable2.Lookup(-2076340396), paragraph.GetParagraphAttributes(), context);
		WriteContentItems(StringTable2.Lookup(-2076887082), paragraph.GetItems(), context);
		// End run properties are written only when non-empty, and always after the content items.
		bool flag = !paragraph.GetEndProperties().IsEmpty();
		if (flag)
		{
			WriteParagraphProperties(StringTable2.Lookup(-2076340416), paragraph.GetEndProperties(), context);
		}
		writer.WriteEndElement(StringTable2.Lookup(-2076340386));
	}

	private static void WriteContentItems(string prefix, IList<ContentItem> items, IDocumentContext2 context)
	{
		ElementWriter3 writer = context.GetLoader();
		// The four type checks are separate if statements rather than an else chain, so every
		// check runs for each item. An item of none of these types produces no output.
		foreach (ContentItem item in items)
		{
			Bookmark2 bookmark = item as Bookmark2;
			bool flag = bookmark != null;
			if (flag)
			{
				writer.WriteStartElement(StringTable2.Lookup(-2076340363));
				WriteParagraphProperties(StringTable2.Lookup(-2076340382), bookmark.GetProperties(), context);
				writer.WriteEndElement(StringTable2.Lookup(-2076340363));
			}
			SessionState session = item as SessionState;
			bool flag2 = session != null;
			if (flag2)
			{
				writer.WriteStartElement(StringTable2.Lookup(-2076340322));
				// The identifier is always written. The description attribute is written only when
				// StringHelper.IsValid accepts it. Properties, inner state and title follow in
				// that order.
				writer.WriteValue(StringTable2.Lookup(-2076903949), session.GetIdentifier());
				bool flag3 = StringHelper.IsValid(session.GetDescription());
				if (flag3)
				{
					writer.WriteAttribute(StringTable2.Lookup(-2076907344), session.GetDescription());
				}
				WriteParagraphProperties(StringTable2.Lookup(-2076340382), session.GetProperties(), context);
				WriteAttributeSet(StringTable2.Lookup(-2076340396), session.GetInnerState(), context);
				WriteTextElement(StringTable2.Lookup(-2076887082), session.GetTitle(), writer);
				writer.WriteEndElement(StringTable2.Lookup(-2076340322));
			}
			Field2 field = item as Field2;
			bool flag4 = field != null;
			if (flag4)
			{
				// The field element name comes from formatting a StringTable2 pattern with prefix.
				// This lets the same code serve top-level items and the composite children written
				// with another prefix.
				string text = string.Format(StringTable2.Lookup(-2076340342), prefix);
				writer.WriteStartElement(text);
				WriteParagraphProperties(StringTable2.Lookup(-2076340382), field.GetProperties(), context);
				WriteTextElement(prefix, field.Text(), writer);
				writer.WriteEndElement(text);
			}
			CompositeNode2 composite = item as CompositeNode2;
			bool flag5 = composite != null;
			if (flag5)
			{
				// The wrapper and its two attributes are written only when the composite is
				// enabled; its math namespace depends on strict mode. BeginContent and EndContent
				// always bracket the children.
				bool flag6 = composite.IsEnabled();
				if (flag6)
				{
					writer.WriteStartElement(StringTable2.Lookup(-2076340346));
					writer.WriteAttribute(StringTable2.Lookup(-2076337792), StringTable2.Lookup(-2076337744));
					NamespaceRegistry registry = new NamespaceRegistry(context.GetResolver() == CompatMode.Strict);
					writer.WriteAttribute(StringTable2.Lookup(-2076340302), registry.GetMathNamespace());
				}
				ContentWriter.BeginContent(composite.GetSource(), (IValidatable)composite.GetProperties(), (IWarningSink)context);
				// Children recurse with a different prefix, so their field and text element names
				// differ from the top level.
				WriteContentItems(StringTable2.Lookup(-2076887530), composite.GetChildren(), context);
				ContentWriter.EndContent(writer);
				bool flag7 = composite.IsEnabled();
				if (flag7)
				{
					writer.WriteEndElement(StringTable2.Lookup(-2076340346));
				}
			}
		}
	}

	private static void WriteTextElement(string prefix, string text, ElementWriter3 writer)
	{
		// Like field elements, the text element name is produced by formatting prefix into a
		// StringTable2 pattern.
		string elementName = string.Format(StringTable2.Lookup(-2076340308), prefix);
		writer.WriteStartElement(elementName);
		writer.WriteText(text);
		writer.WriteEndElement(elementName);
	}

	internal static void WriteParagraphFormat(ParagraphFormat2 format, IDocumentContext2 context)
	{
		ElementWriter3 writer = context.GetLoader();
		// The list style element is always written, even when every level is null or empty and
		// each nested WriteAttributeSet writes nothing. Levels appear as default, then 1 through
		// 9.
		writer.WriteStartElement(StringTable2.Lookup(-2076319588));
		WriteAttributeSet(StringTable2.Lookup(-2076340264), format.GetDefaultLevel(), context);
		WriteAttributeSet(StringTable2.Lookup(-2076340279), format.GetLevel1(), context);
		WriteAttributeSet(StringTable2.Lookup(-2076340231), format.GetLevel2(), context);
		WriteAttributeSet(StringTable2.Lookup(-2076340247), format.GetLevel3(), context);
		WriteAttributeSet(StringTable2.Lookup(-2076340711), format.GetLevel4(), context);
		WriteAttributeSet(StringTable2.Lookup(-2076340727), format.GetLevel5(), context);
		WriteAttributeSet(StringTable2.Lookup(-2076340679), format.GetLevel6(), context);
		WriteAttributeSet(StringTable2.Lookup(-2076340695), format.GetLevel7(), context);
		WriteAttributeSet(StringTable2.Lookup(-2076340647), format.GetLevel8(), context);
		WriteAttributeSet(StringTable2.Lookup(-2076340663), format.GetLevel9(), context);
		writer.WriteEndElement(StringTable2.Lookup(-2076319588));
	}

	private static void WriteAttributeSet(string elementName, AttributeSet attributes, IDocumentContext2 context)
	{
		// A null or empty set writes nothing, not even its element.
		bool flag = attributes == null || attributes.IsEmpty();
		if (!flag)
		{
			ElementWriter3 writer = context.GetLoader();
			writer.WriteStartElement(elementName);
			// Ids written as plain attributes come first, and ids that emit child elements
			// (spacing, bullets, tab stops) follow. This keeps every attribute ahead of the child
			// elements. Default run properties sit just before Extensions, which stays last.
			WriteParagraphAttribute(AttributeId.LeftMargin, attributes, context);
			WriteParagraphAttribute(AttributeId.RightMargin, attributes, context);
			WriteParagraphAttribute(AttributeId.Level, attributes, context);
			WriteParagraphAttribute(AttributeId.Indent, attributes, context);
			WriteParagraphAttribute(AttributeId.Alignment, attributes, context);
			WriteParagraphAttribute(AttributeId.DefaultTabSize, attributes, context);
			WriteParagraphAttribute(AttributeId.RightToLeft, attributes, context);
			WriteParagraphAttribute(AttributeId.EastAsianLineBreak, attributes, context);
			WriteParagraphAttribute(AttributeId.FontAlignment, attributes, context);
			WriteParagraphAttribute(AttributeId.LatinLineBreak, attributes, context);
			WriteParagraphAttribute(AttributeId.HangingPunctuation, attributes, context);
			WriteParagraphAttribute(AttributeId.LineSpacing, attributes, context);
			WriteParagraphAttribute(AttributeId.SpaceBefore, attributes, context);
			WriteParagraphAttribute(AttributeId.SpaceAfter, attributes, context);
			WriteParagraphAttribute(AttributeId.BulletColor, attributes, context);
			WriteParagraphAttribute(AttributeId.BulletSize, attributes, context);
			WriteParagraphAttribute(AttributeId.BulletFont, attributes, context);
			WriteParagraphAttribute(AttributeId.Bullet, attributes, context);
			WriteParagraphAttribute(AttributeId.TabStops, attributes, context);
			bool flag2 = attributes.HasDefaultRunProperties();
			if (flag2)
			{
				WriteParagraphProperties(StringTable2.Lookup(-2076340615), attributes.GetDefaultRunProperties(), context);
			}
			WriteParagraphAttribute(AttributeId.Extensions, attributes, context);
			writer.WriteEndElement(elementName);
		}
	}

	private static void WriteSpacing(string elementName, ContextBase3 spacing, IDocumentContext2 context)
	{
		// A null spacing writes nothing. A ConstantNode writes its value formatted by
		// NumberFormatter2 under the strict flag, and an ExactSpacing writes its size as an
		// integer. Any other kind leaves the element empty.
		bool flag = spacing == null;
		if (!flag)
		{
			ElementWriter3 writer = context.GetLoader();
			bool isStrict = context.GetResolver() == CompatMode.Strict;
			writer.WriteStartElement(elementName);
			ConstantNode constant = spacing as ConstantNode;
			bool flag2 = constant != null;
			if (flag2)
			{
				writer.WriteValue(StringTable2.Lookup(-2076340630), new object[]
				{
					StringTable2.Lookup(-2076800189),
					NumberFormatter2.FormatValue(constant.GetValue(), isStrict)
				});
			}
			ExactSpacing exact = spacing as ExactSpacing;
			bool flag3 = exact != null;
			if (flag3)
			{
				writer.WriteValue(StringTable2.Lookup(-2076340581), new object[]
				{
					StringTable2.Lookup(-2076800189),
					exact.GetSize().ToInteger()
				});
			}
			writer.WriteEndElement(elementName);
		}
	}

	internal static void WriteParagraphProperties(string elementName, TextFormat format, IDocumentContext2 context)
	{
		ElementWriter3 writer = context.GetLoader();
		// Strict mode only affects how the Baseline value is formatted in this method.
		bool isStrict = context.GetResolver() == CompatMode.Strict;
		writer.WriteStartElement(elementName);
		// Attributes come first in a fixed sequence. Several slots are written only when
		// HasProperty reports them; the rest pass whatever FindProperty returns straight to
		// WriteAttributeValue or WriteData.
		writer.WriteAttributeValue(StringTable2.Lookup(-2076316237), format.FindProperty(ChartSlot.Kumimoji));
		WriteIdentifier(StringTable2.Lookup(-2076327480), ChartSlot.Language, format, writer);
		WriteIdentifier(StringTable2.Lookup(-2076316265), ChartSlot.AltLanguage, format, writer);
		bool flag = format.HasProperty(ChartSlot.Size);
		if (flag)
		{
			writer.WriteData(StringTable2.Lookup(-2077014530), format.Shadow().ToInteger());
		}
		writer.WriteAttributeValue(StringTable2.Lookup(-2076873746), format.FindProperty(ChartSlot.Bold));
		writer.WriteAttributeValue(StringTable2.Lookup(-2076873754), format.FindProperty(ChartSlot.Italic));
		bool flag2 = format.HasProperty(ChartSlot.Underline);
		if (flag2)
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076887466), DrawingEnumMaps.FormatUnderline(format.UnderlineStyle()));
		}
		bool flag3 = format.HasProperty(ChartSlot.Strike);
		if (flag3)
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076316669), DrawingEnumMaps.FormatTabLeader(format.StrikeStyle()));
		}
		bool flag4 = format.HasProperty(ChartSlot.Kerning);
		if (flag4)
		{
			writer.WriteData(StringTable2.Lookup(-2076316185), format.Border().ToInteger());
		}
		bool flag5 = format.HasProperty(ChartSlot.Caps);
		if (flag5)
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076317434), DrawingEnumMaps.FormatCellMergeKind(format.Color()));
		}
		bool flag6 = format.HasProperty(ChartSlot.Spacing);
		if (flag6)
		{
			writer.WriteData(StringTable2.Lookup(-2076316223), format.Outline().ToInteger());
		}
		writer.WriteAttributeValue(StringTable2.Lookup(-2076316644), format.FindProperty(ChartSlot.NormalizeHeight));
		bool flag7 = format.HasProperty(ChartSlot.Baseline);
		if (flag7)
		{
			writer.WriteAttribute(StringTable2.Lookup(-2077015067), NumberFormatter2.FormatValue(format.FontSize(), isStrict));
		}
		writer.WriteAttributeValue(StringTable2.Lookup(-2076316287), format.FindProperty(ChartSlot.NoProof));
		writer.WriteAttributeValue(StringTable2.Lookup(-2076316161), format.FindProperty(ChartSlot.Dirty));
		writer.WriteAttributeValue(StringTable2.Lookup(-2076316213), format.FindProperty(ChartSlot.SpellingError));
		writer.WriteAttributeValue(StringTable2.Lookup(-2076316244), format.FindProperty(ChartSlot.SmartTagClean));
		writer.WriteData(StringTable2.Lookup(-2076316181), format.FindProperty(ChartSlot.SmartTagId));
		writer.WriteAttributeValue(StringTable2.Lookup(-2076316195), format.FindProperty(ChartSlot.Bookmark));
		// Child elements follow the attributes in this order: outline, fill, style, highlight,
		// underline line, underline fill, the four fonts, the two hyperlinks, the right-to-left
		// marker and extensions.
		ChartStringWriter.WriteLineFormat(StringTable2.Lookup(-2076319236), (LineFormat)format.FindProperty(ChartSlot.Outline), context);
		NodeWriter.WriteNode((FillStyle3)format.FindProperty(ChartSlot.Fill), context, false);
		DocumentElementWriter.WriteElement(format.Style(), context, false);
		WriteHighlight(format, context);
		// When the underline line follows text, the empty marker is written instead of any
		// explicit underline line.
		bool flag8 = format.HasProperty(ChartSlot.UnderlineLineFollowsText);
		if (flag8)
		{
			writer.WriteEmptyElement(StringTable2.Lookup(-2076340588));
		}
		else
		{
			ChartStringWriter.WriteLineFormat(StringTable2.Lookup(-2076340602), (LineFormat)format.FindProperty(ChartSlot.UnderlineLine), context);
		}
		WriteUnderlineFill(format, context);
		WriteFont(StringTable2.Lookup(-2076340558), (CloneableState)format.FindProperty(ChartSlot.LatinFont), writer);
		WriteFont(StringTable2.Lookup(-2076340564), (CloneableState)format.FindProperty(ChartSlot.EastAsianFont), writer);
		WriteFont(StringTable2.Lookup(-2076340519), (CloneableState)format.FindProperty(ChartSlot.ComplexScriptFont), writer);
		WriteFont(StringTable2.Lookup(-2076340522), (CloneableState)format.FindProperty(ChartSlot.SymbolFont), writer);
		// Each hyperlink is written only when its slot holds a BorderSettings. Click and
		// mouse-over use different element names but the same ShadingWriter3 call.
		BorderSettings clickLink = (BorderSettings)format.FindProperty(ChartSlot.HyperlinkClick);
		bool flag9 = clickLink != null;
		if (flag9)
		{
			ShadingWriter3.WriteHyperlink(StringTable2.Lookup(-2076339334), clickLink.GetRelationshipId(), clickLink.GetTooltip(), clickLink.GetAction(), clickLink.TabStops(), context);
		}
		BorderSettings hoverLink = (BorderSettings)format.FindProperty(ChartSlot.HyperlinkMouseOver);
		bool flag10 = hoverLink != null;
		if (flag10)
		{
			ShadingWriter3.WriteHyperlink(StringTable2.Lookup(-2076338970), hoverLink.GetRelationshipId(), hoverLink.GetTooltip(), hoverLink.GetAction(), hoverLink.TabStops(), context);
		}
		// Right-to-left is an empty marker element, present only when the slot is set.
		bool flag11 = format.HasProperty(ChartSlot.RightToLeft);
		if (flag11)
		{
			writer.WriteEmptyElement(StringTable2.Lookup(-2076340542));
		}
		// Extensions are written last inside the element, and only when the slot holds a table.
		LookupTable2<Extension> extensions = (LookupTable2<Extension>)format.FindProperty(ChartSlot.Extensions);
		bool flag12 = extensions != null;
		if (flag12)
		{
			ChartPartWriter.WriteEntries(extensions, context);
		}
		writer.WriteEndElement(elementName);
	}

	private static void WriteUnderlineFill(TextFormat format, IDocumentContext2 context)
	{
		ElementWriter3 writer = context.GetLoader();
		// The follows-text flag takes precedence over an explicit fill. A null fill with no flag
		// writes nothing.
		bool flag = format.HasProperty(ChartSlot.UnderlineFillFollowsText);
		if (flag)
		{
			writer.WriteEmptyElement(StringTable2.Lookup(-2076340482));
		}
		else
		{
			FillStyle3 fill = (FillStyle3)format.FindProperty(ChartSlot.UnderlineFill);
			bool flag2 = fill != null;
			if (flag2)
			{
				writer.WriteStartElement(StringTable2.Lookup(-2076340498));
				NodeWriter.WriteNode(fill, context, false);
				writer.WriteEndElement(StringTable2.Lookup(-2076340498));
			}
		}
	}

	private static void WriteHighlight(TextFormat format, IDocumentContext2 context)
	{
		// Nothing is written when the format has no highlight. Otherwise the stored
		// ColorConverter4 goes inside the highlight element.
		bool flag = !format.HasProperty(ChartSlot.Highlight);
		if (!flag)
		{
			string str = StringTable2.Lookup(-2076344040);
			ElementWriter3 writer = context.GetLoader();
			writer.WriteStartElement(str);
			ChartXmlWriter.WriteChart((ColorConverter4)format.FindProperty(ChartSlot.Highlight), context);
			writer.WriteEndElement(str);
		}
	}

	private static void WriteFont(string elementName, CloneableState font, ElementWriter3 writer)
	{
		// A null font writes nothing. The first attribute is required. The scale attribute is left
		// out when the scale is 1, so a scale of 2 is written but a scale of 1 is not.
		bool flag = font == null;
		if (!flag)
		{
			writer.WriteStartElement(elementName);
			writer.WriteRequiredAttribute(StringTable2.Lookup(-2076316505), font.GetText());
			writer.WriteAttribute(StringTable2.Lookup(-2076316538), font.GetTitle());
			writer.WriteAttribute(StringTable2.Lookup(-2076316495), font.GetHeight());
			bool flag2 = font.GetScale() != 1;
			if (flag2)
			{
				writer.WriteData(StringTable2.Lookup(-2076316524), font.GetScale());
			}
			writer.WriteEndElement(elementName);
		}
	}

	internal static void WriteCharacterProperties(string elementName, ShapeProperties properties, IDocumentContext2 context)
	{
		ElementWriter3 writer = context.GetLoader();
		// Strict mode only affects the two autofit numbers in this method.
		bool isStrict = context.GetResolver() == CompatMode.Strict;
		writer.WriteStartElement(elementName);
		// Body properties are written as attributes in this fixed order before any child element.
		// WriteBodyProperty skips those with no raw value.
		WriteBodyProperty(CharacterProperty.Rotation, properties, writer);
		WriteBodyProperty(CharacterProperty.SpaceFirstLastParagraph, properties, writer);
		WriteBodyProperty(CharacterProperty.VerticalOverflow, properties, writer);
		WriteBodyProperty(CharacterProperty.HorizontalOverflow, properties, writer);
		WriteBodyProperty(CharacterProperty.Vertical, properties, writer);
		WriteBodyProperty(CharacterProperty.Wrap, properties, writer);
		WriteBodyProperty(CharacterProperty.LeftInset, properties, writer);
		WriteBodyProperty(CharacterProperty.TopInset, properties, writer);
		WriteBodyProperty(CharacterProperty.RightInset, properties, writer);
		WriteBodyProperty(CharacterProperty.BottomInset, properties, writer);
		WriteBodyProperty(CharacterProperty.ColumnCount, properties, writer);
		WriteBodyProperty(CharacterProperty.ColumnSpacing, properties, writer);
		WriteBodyProperty(CharacterProperty.RightToLeftColumns, properties, writer);
		WriteBodyProperty(CharacterProperty.FromWordArt, properties, writer);
		WriteBodyProperty(CharacterProperty.Anchor, properties, writer);
		WriteBodyProperty(CharacterProperty.AnchorCenter, properties, writer);
		WriteBodyProperty(CharacterProperty.ForceAntiAlias, properties, writer);
		WriteBodyProperty(CharacterProperty.Upright, properties, writer);
		WriteBodyProperty(CharacterProperty.CompatibleLineSpacing, properties, writer);
		// A preset kind of zero means no preset element. Any other kind writes its formatted name
		// and its guide list.
		bool flag = (int)properties.Shadow().GetPresetKind() != 0;
		if (flag)
		{
			writer.WriteStartElement(StringTable2.Lookup(-2076344050));
			writer.WriteAttribute(StringTable2.Lookup(-2076791075), DrawingEnumMaps.FormatWordArtShape(properties.Shadow().GetPresetKind()));
			FontWriter.WriteGuideList(properties.Shadow().GetGuides().GetItems(), writer, StringTable2.Lookup(-2076338654));
			writer.WriteEndElement(StringTable2.Lookup(-2076344050));
		}
		// Borders() selects the autofit form. An AutoFitMarker writes an empty element, a
		// GradientStop2 writes font scale and line spacing reduction, and anything else writes
		// neither.
		bool flag2 = properties.Borders() is AutoFitMarker;
		if (flag2)
		{
			writer.WriteEmptyElement(StringTable2.Lookup(-2076344013));
		}
		GradientStop2 autoFit = properties.Borders() as GradientStop2;
		bool flag3 = autoFit != null;
		if (flag3)
		{
			writer.WriteValue(StringTable2.Lookup(-2076344031), new object[]
			{
				StringTable2.Lookup(-2076317012),
				NumberFormatter2.FormatValue(autoFit.GetFontScale(), isStrict),
				StringTable2.Lookup(-2076316964),
				NumberFormatter2.FormatValue(autoFit.GetLineSpacingReduction(), isStrict)
			});
		}
		// Geometry, outline and extensions close the element in that order.
		ReportWriter2.WriteSection(properties.Geometry(), context, false);
		ReportWriter2.WriteModuleSection(properties.Outline(), context, false);
		ChartPartWriter.WriteEntries(properties.TabStops(), context);
		writer.WriteEndElement(elementName);
	}

	private static void WriteParagraphAttribute(AttributeId id, AttributeSet attributes, IDocumentContext2 context)
	{
		ElementWriter3 writer = context.GetLoader();
		// A null value skips the id entirely. For alignment and font alignment the value only
		// decides whether to write; the typed getters supply what is written.
		object value = attributes.GetValue(id);
		bool flag = value == null;
		if (flag)
		{
			return;
		}
		switch (id)
		{
			case AttributeId.Alignment:
				// An alignment that DrawingEnumMaps reports as altered raises a minor formatting
				// loss warning naming the original and the normalized alignment. The alignment is
				// still written afterwards through FormatParagraphAlignment.
				if (DrawingEnumMaps.IsAlteredParagraphAlignment(attributes.GetAlignment()))
				{
					context.ReportWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.DrawingML, string.Format(StringTable2.Lookup(-2076343979), attributes.GetAlignment().ToString(), DrawingEnumMaps.NormalizeParagraphAlignment(attributes.GetAlignment()).ToString()));
				}
				writer.WriteAttribute(StringTable2.Lookup(-2076789021), DrawingEnumMaps.FormatParagraphAlignment(attributes.GetAlignment()));
				break;
			case AttributeId.DefaultTabSize:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076316422), value);
				break;
			case AttributeId.EastAsianLineBreak:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076316444), value);
				break;
			case AttributeId.FontAlignment:
				writer.WriteAttribute(StringTable2.Lookup(-2076316437), DrawingEnumMaps.FormatParagraphSpacingMode(attributes.GetFontAlignment()));
				break;
			case AttributeId.HangingPunctuation:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076315882), value);
				break;
			case AttributeId.Indent:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076987124), value);
				break;
			case AttributeId.LatinLineBreak:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076315845), value);
				break;
			case AttributeId.LeftMargin:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076316464), value);
				break;
			case AttributeId.RightMargin:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076316467), value);
				break;
			case AttributeId.RightToLeft:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076849680), value);
				break;
			case AttributeId.Level:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076770001), value);
				break;
			case AttributeId.LineSpacing:
				// Spacing, bullet, tab stop and extension values are cast to concrete types here,
				// so the stored value for each id must already be of that type.
				WriteSpacing(StringTable2.Lookup(-2076343892), (ContextBase3)value, context);
				break;
			case AttributeId.SpaceAfter:
				WriteSpacing(StringTable2.Lookup(-2076343842), (ContextBase3)value, context);
				break;
			case AttributeId.SpaceBefore:
				WriteSpacing(StringTable2.Lookup(-2076343857), (ContextBase3)value, context);
				break;
			case AttributeId.BulletColor:
				WriteBulletColor((SlotHolder)value, context);
				break;
			case AttributeId.BulletSize:
				WriteBulletSize((MeasureValue)value, context);
				break;
			case AttributeId.BulletFont:
				WriteBulletFont((ObjectStateHolder)value, writer);
				break;
			case AttributeId.Bullet:
				WriteBullet((ListInfo2)value, context);
				break;
			case AttributeId.TabStops:
				WriteTabStops((ZenbeMex.TabStopCollection)value, context);
				break;
			case AttributeId.Extensions:
				ChartPartWriter.WriteEntries((LookupTable2<Extension>)value, context);
				break;
		}
	}

	private static void WriteTabStops(ZenbeMex.TabStopCollection tabStops, IDocumentContext2 context)
	{
		// A null or empty collection writes nothing. Otherwise each stop, in collection order,
		// gets one element carrying its position in units and its formatted alignment.
		bool flag = tabStops == null || tabStops.Count == 0;
		if (flag)
		{
			return;
		}
		ElementWriter3 writer = context.GetLoader();
		writer.WriteStartElement(StringTable2.Lookup(-2076343816));
		for (int i = 0; i < tabStops.Count; i++)
		{
			ZenbeMex.TabStop tabStop = tabStops[i];
			string alignment = DrawingEnumMaps.FormatTabAlignment(tabStop.Alignment);
			writer.WriteValue(StringTable2.Lookup(-2076343831), new object[]
			{
				StringTable2.Lookup(-2076769932),
				tabStop.GetPositionInUnits(),
				StringTable2.Lookup(-2076789021),
				alignment
			});
		}
		writer.WriteEndElement();
	}

	private static void WriteBullet(ListInfo2 bullet, IDocumentContext2 context)
	{
		ElementWriter3 writer = context.GetLoader();
		// Cases are tried in order and the first match returns: no bullet, character,
		// auto-numbered, then picture. A bullet matching none of them writes nothing.
		bool flag = !bullet.HasBullet();
		if (flag)
		{
			writer.WriteEmptyElement(StringTable2.Lookup(-2076343835));
			return;
		}
		bool flag2 = bullet.IsCharacterBullet();
		if (flag2)
		{
			writer.WriteValue(StringTable2.Lookup(-2076344298), new object[]
			{
				StringTable2.Lookup(-2076734781),
				bullet.GetBulletChar()
			});
			return;
		}
		bool flag3 = bullet.IsAutoNumbered();
		if (flag3)
		{
			writer.WriteData(StringTable2.Lookup(-2076344313), new object[]
			{
				StringTable2.Lookup(-2076907344),
				DrawingEnumMaps.FormatUpn(bullet.GetNumberingScheme())
			});
			// The start number is written only when it differs from 1, so a list starting at 3
			// writes 3 while a list starting at 1 writes nothing.
			bool flag4 = bullet.GetStartAt() != 1;
			if (flag4)
			{
				writer.WriteData(StringTable2.Lookup(-2076316129), bullet.GetStartAt());
			}
			writer.WriteEndElement(StringTable2.Lookup(-2076344313));
			return;
		}
		bool flag5 = bullet.IsPictureBullet();
		if (flag5)
		{
			// A picture bullet writes its relationship reference through NodeWriter inside the
			// wrapper element.
			writer.WriteStartElement(StringTable2.Lookup(-2076344267));
			NodeWriter.WriteRelationshipElement(bullet.GetPicture(), context, StringTable2.Lookup(-2076338344));
			writer.WriteEndElement(StringTable2.Lookup(-2076344267));
		}
	}

	private static void WriteBulletFont(ObjectStateHolder font, ElementWriter3 writer)
	{
		// An empty holder writes an empty element. Otherwise its payload goes through WriteFont
		// under a different element name.
		bool flag = font.IsEmpty();
		if (flag)
		{
			writer.WriteEmptyElement(StringTable2.Lookup(-2076344282));
			return;
		}
		WriteFont(StringTable2.Lookup(-2076344235), font.GetPayload(), writer);
	}

	private static void WriteBulletSize(MeasureValue size, IDocumentContext2 context)
	{
		ElementWriter3 writer = context.GetLoader();
		bool isStrict = context.GetResolver() == CompatMode.Strict;
		// Follow-text writes an empty element, and percent is converted with ToPercent and
		// formatted under the strict flag. Points are written as the raw value, and any other unit
		// writes nothing.
		switch (size.GetUnit())
		{
			case MeasureUnit.FollowText:
				writer.WriteEmptyElement(StringTable2.Lookup(-2076344250));
				break;
			case MeasureUnit.Percent:
			{
				double percent = NumberFormatter2.ToPercent(size.GetValue());
				writer.WriteValue(StringTable2.Lookup(-2076344201), new object[]
				{
					StringTable2.Lookup(-2076800189),
					NumberFormatter2.FormatValue(percent, isStrict)
				});
				break;
			}
			case MeasureUnit.Points:
				writer.WriteValue(StringTable2.Lookup(-2076344217), new object[]
				{
					StringTable2.Lookup(-2076800189),
					size.GetValue()
				});
				break;
		}
	}

	private static void WriteBulletColor(SlotHolder color, IDocumentContext2 context)
	{
		ElementWriter3 writer = context.GetLoader();
		// An empty holder writes an empty element. Otherwise the slot colour is written inside a
		// wrapper element.
		bool flag = color.IsEmpty();
		if (flag)
		{
			writer.WriteEmptyElement(StringTable2.Lookup(-2076344169));
			return;
		}
		writer.WriteStartElement(StringTable2.Lookup(-2076344185));
		ChartXmlWriter.WriteChart(color.GetSlot(), context);
		writer.WriteEndElement(StringTable2.Lookup(-2076344185));
	}

	private static void WriteBodyProperty(CharacterProperty property, ShapeProperties properties, ElementWriter3 writer)
	{
		object value = properties.GetRawProperty(property);
		// A missing rotation on a flipped shape is synthesized: Angle(-60000000) when
		// TextOrientation() is its zero value, otherwise Angle(0). A flipped shape with
		// orientation 0 and no stored rotation therefore still writes -60000000 converted by
		// ToUnits.
		bool flag = value == null && property == CharacterProperty.Rotation && properties.IsFlipped();
		if (flag)
		{
			value = new Angle((int)properties.TextOrientation() == 0 ? -60000000d : 0d);
		}
		bool flag2 = value == null;
		if (flag2)
		{
			return;
		}
		// For several properties the value only decides whether to write. The text written comes
		// from typed getters such as TextFlow(), Anchor(), Wrap(), TextOrientation() and
		// WrapMode().
		switch (property)
		{
			case CharacterProperty.Anchor:
				writer.WriteAttribute(StringTable2.Lookup(-2076311906), DrawingEnumMaps.FormatCzo(properties.TextFlow()));
				break;
			case CharacterProperty.AnchorCenter:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076316757), value);
				break;
			case CharacterProperty.SpaceFirstLastParagraph:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076317140), value);
				break;
			case CharacterProperty.ColumnCount:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076316782), value);
				break;
			case CharacterProperty.LeftInset:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076316720), value);
				break;
			case CharacterProperty.TopInset:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076316723), value);
				break;
			case CharacterProperty.RightInset:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076316678), value);
				break;
			case CharacterProperty.BottomInset:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076316709), value);
				break;
			case CharacterProperty.RightToLeftColumns:
				// Right-to-left columns is written as a boolean that is true only when TextBox()
				// is StateKind.On. Upright uses WriteOnOff with IsHorizontal(); neither reads the
				// raw value.
				writer.WriteBoolean(StringTable2.Lookup(-2076316787), properties.TextBox() == StateKind.On);
				break;
			case CharacterProperty.ForceAntiAlias:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076316692), value);
				break;
			case CharacterProperty.FromWordArt:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076317176), value);
				break;
			case CharacterProperty.Upright:
				writer.WriteOnOff(StringTable2.Lookup(-2076317154), properties.IsHorizontal());
				break;
			case CharacterProperty.Rotation:
				writer.WriteValue(StringTable2.Lookup(-2076312389), ((Angle)value).ToUnits());
				break;
			case CharacterProperty.ColumnSpacing:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076316744), value);
				break;
			case CharacterProperty.HorizontalOverflow:
				writer.WriteAttribute(StringTable2.Lookup(-2076317099), DrawingEnumMaps.FormatNhi(properties.Anchor()));
				break;
			case CharacterProperty.VerticalOverflow:
				writer.WriteAttribute(StringTable2.Lookup(-2076317062), DrawingEnumMaps.FormatUus(properties.Wrap()));
				break;
			case CharacterProperty.Vertical:
				writer.WriteAttribute(StringTable2.Lookup(-2076770133), DrawingEnumMaps.FormatShapeTextOrientation(properties.TextOrientation()));
				break;
			case CharacterProperty.Wrap:
				writer.WriteAttribute(StringTable2.Lookup(-2076316681), DrawingEnumMaps.FormatTextBoxWrapMode(properties.WrapMode()));
				break;
			case CharacterProperty.CompatibleLineSpacing:
				writer.WriteAttributeValue(StringTable2.Lookup(-2076317122), value);
				break;
		}
	}

	private static void WriteIdentifier(string attributeName, ChartSlot slot, TextFormat format, ElementWriter3 writer)
	{
		// An absent slot writes nothing. A present value must be an int, which IdentifierLookup
		// maps to its primary name.
		object value = format.FindProperty(slot);
		bool flag = value != null;
		if (flag)
		{
			writer.WriteAttribute(attributeName, IdentifierLookup.GetPrimaryName((int)value));
		}
	}
}
