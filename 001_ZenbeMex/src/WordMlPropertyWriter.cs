/*
 * Reads WordML run-property child elements from the builder's token reader into a property bag
 * keyed by numeric attribute ids. Apply either skips the whole element or hands each child to
 * ApplyWithFlag, which dispatches on the child's local name. Children that carry attributes, such
 * as fonts, underline, mark, codes and border, walk those attributes, and unknown attributes raise
 * minor formatting-loss warnings. Unmatched elements are tried as table properties when inside a
 * table, and are otherwise skipped.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class WordMlPropertyWriter : ElementVisitor2
{
	public WordMlPropertyWriter()
	{
	}

	internal override void Apply(DocumentBuilder3 builder, PropertyBag4 props)
	{
		TokenReader3 reader = builder.GetReader();
		// In the skipping state the whole element is consumed, so no child changes the bag.
		if (builder.GetState().IsSkipping())
		{
			reader.Skip();
			return;
		}
		// Loops while ReadChild reports another child under the given name, passing false as the
		// flag for each.
		while (reader.ReadChild(StringTable.GetString(1247595861)))
			ApplyWithFlag(builder, props, false);
	}

	internal override void ApplyWithFlag(DocumentBuilder3 builder, PropertyBag4 props, bool flag)
	{
		TokenReader3 reader = builder.GetReader();
		string name = reader.GetLocalName();

		if (name == StringTable.GetString(1247650602))
		{
			// Parsed as a base-10 integer before being stored under 50.
			int value = builder.ParseInt(reader.ReadString(), 10);
			props.SetAttr(50, value);
		}
		else if (name == StringTable.GetString(1247650597))
			ApplyToNode(reader, props);
		else if (name == StringTable.GetString(1247593119))
			props.SetAttr(80, reader.ReadBool());
		else if (name == StringTable.GetString(1246911448))
			props.SetAttr(100, reader.ReadBool());
		else if (name == StringTable.GetString(1247650576))
			props.SetAttr(170, reader.ReadBool());
		else if (name == StringTable.GetString(1247650563))
			props.SetAttr(130, reader.ReadBool());
		else if (name == StringTable.GetString(1247650558))
			props.SetAttr(310, FormatMapper.ParseTextEffect(reader.ReadString()));
		else if (name == StringTable.GetString(1247024798))
			ApplyMark(props, reader);
		else if (name == StringTable.GetString(1247037734))
		{
			// Ignored.
		}
		else if (name == StringTable.GetString(1247380039))
			props.SetAttr(250, reader.ReadBool());
		else if (name == StringTable.GetString(1247380028))
			props.SetAttr(260, reader.ReadBool());
		else if (name == StringTable.GetString(1247186168))
			props.SetAttr(120, reader.ReadBool());
		else if (name == StringTable.GetString(1247593139))
			props.SetAttr(220, reader.ReadInt());
		else if (name == StringTable.GetString(1247602404))
			ApplyCodes(props, reader);
		else if (name == "b")
			props.SetAttr(60, reader.ReadBool());
		else if (name == "i")
			props.SetAttr(70, reader.ReadBool());
		else if (name == "r")
			ServiceLocator2.GetDocumentBuilder().Visit(builder);
		else if (name == "u")
			ApplyUnderline(props, reader);
		else if (name == "w")
			props.SetAttr(290, reader.ReadInt());
		else if (name == StringTable.GetString(1247650426))
			props.SetAttr(110, reader.ReadBool());
		else if (name == StringTable.GetString(1247650410))
			props.SetAttr(132, reader.ReadBool());
		else if (name == StringTable.GetString(1247593092))
			props.SetAttr(20, FormatMapper.ParseColor(reader.ReadString()));
		else if (name == StringTable.GetString(1247160829))
			props.SetAttr(210, FormatMapper.ParseScriptPosition(reader.ReadString()));
		else if (name == StringTable.GetString(1247650378))
			props.SetAttr(300, reader.ReadBool());
		else if (name == StringTable.GetString(1246932902))
			props.SetAttr(90, reader.ReadBool());
		else if (name == StringTable.GetString(1247650372))
			props.SetAttr(180, reader.ReadBool());
		else if (name == StringTable.GetString(1247593245))
			props.SetAttr(440, reader.ReadBool());
		else if (name == StringTable.GetString(1247650358))
			props.SetAttr(150, reader.ReadInt());
		else if (name == StringTable.GetString(1247650336))
		{
			// The id attribute defaults to 0 when absent; it is combined with the element's
			// integer content into one FitTextInfo under 880.
			int id = reader.GetAttributeInt(StringTable.GetString(1247139446), 0);
			int width = reader.ReadInt();
			props.SetAttr(880, new FitTextInfo(width, id));
		}
		else if (name == StringTable.GetString(1247650316))
			props.SetAttr(330, reader.ReadBool());
		else if (name == StringTable.GetString(1247650291))
			props.SetAttr(10, reader.ReadBool());
		else if (name == StringTable.GetString(1247786753))
			ServiceLocator2.GetLayoutCache().Apply(props, builder);
		else if (name == StringTable.GetString(1247139333))
		{
			string value = reader.ReadString();
			// A null value leaves 160 unset.
			if (value != null)
				props.SetAttr(160, ContentFormatter.ParseValue(value));
		}
		else if (name == StringTable.GetString(1247380009))
			props.SetAttr(350, reader.ReadInt());
		else if (name == StringTable.GetString(1247785017))
		{
			// This value goes on the nearest enclosing Cell's properties, not on props; outside a
			// cell the value is not read at all.
			Cell cell = builder.GetCurrentNode().GetAncestor(NodeType.Cell) as Cell;
			if (cell != null)
				cell.GetCellProperties().SetAttr(3900, reader.ReadInt());
		}
		else if (name == StringTable.GetString(1247103616))
			props.SetAttr(200, reader.ReadInt());
		else if (name == StringTable.GetString(1247258081))
			reader.GetText().Append(ElementVisitor4.Visit(reader, props));
		else if (name == StringTable.GetString(1247037492))
			props.SetAttr(268, reader.ReadBool());
		else if (name == StringTable.GetString(1247650274))
			props.SetAttr(770, FormatMapper.ParseEmphasisMark(reader.ReadString()));
		else if (name == StringTable.GetString(1246911457))
			props.SetAttr(190, reader.ReadInt());
		else if (name == StringTable.GetString(1247650506))
			props.SetAttr(360, reader.ReadNumber());
		else if (name == StringTable.GetString(1247650496))
			props.SetAttr(370, reader.ReadFloat());
		else if (name == StringTable.GetString(1247079184))
			props.SetAttr(265, reader.ReadBool());
		else if (name == StringTable.GetString(1247593059))
			reader.Skip();
		else if (name == StringTable.GetString(1247380005))
			ApplyBorder(props, reader);
		else if (!TryApplyTableProperty(builder, props))
			reader.SkipUnknown();
	}

	private static bool TryApplyTableProperty(DocumentBuilder3 builder, PropertyBag4 props)
	{
		// Outside a table this returns false at once, so the caller skips the element.
		if (!builder.IsInTable())
			return false;

		TokenReader3 reader = builder.GetReader();
		string name = reader.GetLocalName();
		if (name == StringTable.GetString(1247650484))
			props.SetWidth(reader.ReadMeasure());
		else if (name == StringTable.GetString(1247650466))
			props.SetHeight(reader.ReadMeasure());
		else if (name == StringTable.GetString(1247650456))
			props.Set(EnumTextMaps.ParseExtentUnit(reader.ReadString()));
		else if (name == StringTable.GetString(1247650494))
			props.Set(EnumTextMaps.ParseTableStyleKind(reader.ReadString()));
		else if (name == StringTable.GetString(1247650454))
			props.Set(MathReader.ReadMatrixProps(reader));
		else if (name == StringTable.GetString(1247650444))
			props.SetLeftIndent(reader.ReadMeasure());
		else
			return false;
		// True tells the caller that the element was consumed as a table property.
		return true;
	}

	private static void ApplyBorder(PropertyBag4 props, TokenReader3 reader)
	{
		// Attributes fill one BorderSettings, which is stored once after all attributes have been
		// read.
		BorderSettings border = new BorderSettings();
		while (reader.MoveToNextAttribute())
		{
			string name = reader.GetLocalName();
			if (name == StringTable.GetString(1247139446))
				border.Set(reader.GetValueAsNumber());
			else if (name == StringTable.GetString(1247160026))
				border.Set(reader.GetValueAsInt());
			else if (name == StringTable.GetString(1247379979))
				border.SetSpace(reader.GetValueAsInt());
			else if (name == StringTable.GetString(1247650095))
			{
				// One particular value sets the size flag to true; any other value is parsed as an
				// integer size.
				if (reader.GetValue() == StringTable.GetString(1247785915))
					border.SetSize(true);
				else
					border.SetSize(reader.GetValueAsInt());
			}
			else if (name == StringTable.GetString(1247379967))
				border.Set(FormatMapper.ParseChoice(reader.GetValue()));
			else
				reader.Warn(WarningType.MinorFormattingLoss, WarningSource.WordML, reader.GetLocalName());
		}
		props.Set(border);
	}

	internal override void ApplyToNode(TokenReader3 reader, PropertyBag4 props)
	{
		while (reader.MoveToNextAttribute())
		{
			string name = reader.GetLocalName();
			if (name == StringTable.GetString(1247650231))
				ContentFormatter.SetFontName(props, 230, reader.GetValue(), false);
			else if (name == StringTable.GetString(1247382693))
				ContentFormatter.SetFontName(props, 240, reader.GetValue(), false);
			else if (name == StringTable.GetString(1246912563))
				ContentFormatter.SetFontName(props, 235, reader.GetValue(), false);
			else if (name == StringTable.GetString(1247037492))
				ContentFormatter.SetFontName(props, 270, reader.GetValue(), false);
			else if (name == StringTable.GetString(1247650207))
				props.SetAttr(400, FormatMapper.ParseScriptKind(reader.GetValue()));
			else
				reader.Warn(WarningType.MinorFormattingLoss, WarningSource.WordML, reader.GetLocalName());
		}
	}

	private static void ApplyUnderline(PropertyBag4 props, TokenReader3 reader)
	{
		while (reader.MoveToNextAttribute())
		{
			string name = reader.GetLocalName();
			if (name == StringTable.GetString(1247260259))
				props.SetAttr(140, FormatMapper.ParseUnderline(reader.GetValue()));
			else if (name == StringTable.GetString(1247139333))
				props.SetAttr(450, ContentFormatter.ParseValue(reader.GetValue()));
			else
				reader.Warn(WarningType.MinorFormattingLoss, WarningSource.WordML, reader.GetLocalName());
		}
	}

	private static void ApplyMark(PropertyBag4 props, TokenReader3 reader)
	{
		while (reader.MoveToNextAttribute())
		{
			string name = reader.GetLocalName();
			if (name == StringTable.GetString(1247260259))
			{
				// Only the first character of a non-empty value is stored under 470; an empty
				// value leaves it unset.
				if (StringHelper.IsNotEmpty(reader.GetValue()))
					props.SetAttr(470, reader.GetValue()[0]);
			}
			else if (name == StringTable.GetString(1247596822))
				props.SetAttr(460, FormatMapper.ParseRevisionType(reader.GetValue()));
			else
				reader.Warn(WarningType.MinorFormattingLoss, WarningSource.WordML, reader.GetLocalName());
		}
	}

	private static void ApplyCodes(PropertyBag4 props, TokenReader3 reader)
	{
		// Tracks whether any of the three code attributes appeared.
		bool found = false;
		while (reader.MoveToNextAttribute())
		{
			string name = reader.GetLocalName();
			if (name == StringTable.GetString(1247260259))
			{
				props.SetAttr(380, CodeFallback.ToCode(reader.GetValue()));
				found = true;
			}
			else if (name == StringTable.GetString(1246912563))
			{
				props.SetAttr(390, CodeFallback.ToCode(reader.GetValue()));
				found = true;
			}
			else if (name == StringTable.GetString(1247650051))
			{
				props.SetAttr(340, CodeFallback.ToCode(reader.GetValue()));
				found = true;
			}
			else
				reader.Warn(WarningType.MinorFormattingLoss, WarningSource.WordML, reader.GetLocalName());
		}
		// Example: an element with only unknown attributes produces warnings and sets 380 to 0.
		if (!found)
			props.SetAttr(380, 0);
	}
}
