/*
 * Reads a section-properties element into a SectionProperties object, storing most values under
 * integer attribute keys. ReadShapeOptions first scans the element's own attributes, and only for
 * DOCX input. It then walks the child elements and sends each one by local name to a private
 * helper, or stores a value directly. Each helper consumes a child's attributes, and in two cases
 * its nested children afterwards. Unknown names raise a MinorFormattingLoss warning instead of
 * failing. One ParseState3 taken from the writer is shared by all point conversions. Children that
 * match no known name are passed to the subclass through ApplyOption.
 */
using System;


/// <summary>
/// Subclasses only decide how to handle the child elements that ReadShapeOptions does not
/// recognise.
/// </summary>
internal abstract class ShapeOptionsParser
{
	/// <summary>
	/// Called with the child's local name, the writer, the target properties, the writer's option
	/// flag, and whether the enclosing section has any headers or footers.
	/// </summary>
	protected abstract void ApplyOption(string p0, DocumentWriter3 p1, SectionProperties p2, bool p3, bool p4);

	protected ShapeOptionsParser()
	{
	}

	internal void ReadShapeOptions(DocumentWriter3 writer, SectionProperties properties)
	{
		ReaderBase2 reader = writer.GetReader();
		ParseState3 state = writer.GetParseState();
		bool optionFlag = writer.GetOptionFlag();
		// Requires the current node to have a Section ancestor; otherwise the cast yields null and
		// reading HeadersFooters throws. The flag is computed once, before the child loop.
		bool hasHeadersFooters = ((ZenbeMex.Section)writer.GetCurrentNode().GetAncestor(ZenbeMex.NodeType.Section)).HeadersFooters.Count > 0;
		if (writer.IsDocx())
		{
			while (reader.HasAttributes())
			{
				if (reader.GetLocalName() == StringTable2.Lookup(-2076275662))
				{
					// int.MinValue is treated as a failed parse, so key 2250 is set only for a
					// valid integer; other attributes in this loop are skipped without a warning.
					int value = ValueConverter8.ParseInt(reader.GetValue());
					if (value != int.MinValue)
					{
						properties.SetAttr(2250, value);
					}
				}
			}
		}

		// The loop ends when ReadChild returns false for this element's name, meaning the
		// element's children are exhausted.
		while (reader.ReadChild(StringTable2.Lookup(-2076357972)))
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076907344))
			{
				properties.SetAttr(2030, DocumentEnumMapper.ParseSectionStart(reader.ReadValueString()));
			}
			else if (name == StringTable2.Lookup(-2076275677))
			{
				ReadPageSize(reader, properties, state);
			}
			else if (name == StringTable2.Lookup(-2076275624))
			{
				ReadPageMargins(reader, properties, state);
			}
			else if (name == StringTable2.Lookup(-2076275628))
			{
				ReadPaperSource(reader, properties);
			}
			else if (name == StringTable2.Lookup(-2076275594))
			{
				ReadPageBorders(reader, properties);
			}
			else if (name == StringTable2.Lookup(-2076275562))
			{
				ReadLineNumbering(reader, properties, state);
			}
			else if (name == StringTable2.Lookup(-2076275610))
			{
				ReadPageNumbering(writer, properties);
			}
			else if (name == StringTable2.Lookup(-2076190655))
			{
				ReadColumns(reader, properties, state);
			}
			else if (name == StringTable2.Lookup(-2076275643))
			{
				// Key 2390 stores the inverse of the toggle, so a true toggle is stored as false.
				properties.SetAttr(2390, !reader.ReadToggle());
			}
			else if (name == StringTable2.Lookup(-2076270839))
			{
				properties.SetAttr(2340, DocumentEnumMapper.ParsePageVerticalAlignment(reader.ReadValueString()));
			}
			else if (name == StringTable2.Lookup(-2076275578))
			{
				properties.SetAttr(2100, reader.ReadToggle());
			}
			else if (name == StringTable2.Lookup(-2076275546))
			{
				properties.SetAttr(2040, reader.ReadToggle());
			}
			else if (name == StringTable2.Lookup(-2076270768))
			{
				ZenbeMex.TextOrientation orientation = WordEnumMappings.ParseTextOrientation(reader.ReadValueString(), state);
				properties.SetAttr(2440, OrientationConverter.Convert(orientation));
			}
			else if (name == StringTable2.Lookup(-2076271453))
			{
				// This second element name is handled exactly like the one above, and both write
				// key 2440.
				ZenbeMex.TextOrientation orientation = WordEnumMappings.ParseTextOrientation(reader.ReadValueString(), state);
				properties.SetAttr(2440, OrientationConverter.Convert(orientation));
			}
			else if (name == StringTable2.Lookup(-2076405833))
			{
				properties.SetAttr(2450, reader.ReadToggle());
			}
			else if (name == StringTable2.Lookup(-2076275530))
			{
				properties.SetAttr(2410, reader.ReadToggle());
			}
			else if (name == StringTable2.Lookup(-2076275504))
			{
				ReadDocGrid(reader, properties);
			}
			else if (name == StringTable2.Lookup(-2076802111))
			{
				// This branch parses into a fresh FontProperties and appends the result to the
				// reader's text builder; it does not touch the section properties.
				reader.GetTextBuilder().Append(BoolParser.Parse(reader, new FontProperties()));
			}
			else if (name == StringTable2.Lookup(-2076275518))
			{
				// Only positive values are stored, and they also set the shared parse-state flag;
				// zero or a negative value is ignored without a warning.
				int charsValue = reader.ReadIntValue();
				if (charsValue > 0)
				{
					properties.SetAttr(2540, charsValue);
					state.SetFlag(true);
				}
			}
			else if (name == StringTable2.Lookup(-2076887490))
			{
				ProcessInlineContent(writer);
			}
			else if (name == StringTable2.Lookup(-2076395956))
			{
				FieldHandler2.Handle(writer);
			}
			else if (name == StringTable2.Lookup(-2076408014) || name == StringTable2.Lookup(-2076408026) || name == StringTable2.Lookup(-2076408758) || name == StringTable2.Lookup(-2076408640))
			{
				// Four element names share one handler, which writes into the document's page
				// setup rather than into the section properties.
				SettingsReader.ParseMultiplePages(writer, writer.GetDocumentContext().GetPageSetup());
			}
			else
			{
				// The local name is read again here, and the flags computed before the loop are
				// passed along unchanged.
				ApplyOption(reader.GetLocalName(), writer, properties, optionFlag, hasHeadersFooters);
			}
		}
	}

	/// <summary>
	/// The visitor and the token visitor refer to each other: tokenVisitor wraps visitor, and
	/// SetSink points visitor back at tokenVisitor before Process runs.
	/// </summary>
	private static void ProcessInlineContent(DocumentWriter3 writer)
	{
		HyperlinkNodeVisitor visitor = new HyperlinkNodeVisitor();
		SmartTagReader tagReader = new SmartTagReader();
		TokenVisitor tokenVisitor = new TokenVisitor(visitor, tagReader);
		visitor.SetSink(tokenVisitor);
		new FieldHandlerContext(BlockWriterFactory.Create(), tokenVisitor).Process(writer);
	}

	private static void ReadPageSize(ReaderBase2 reader, SectionProperties properties, ParseState3 state)
	{
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076887482))
			{
				// Page dimensions are converted through ReadIntPoints with the shared parse state,
				// unlike the plain integer under key 2090.
				properties.SetAttr(2260, reader.ReadIntPoints(state));
			}
			else if (name == StringTable2.Lookup(-2076887050))
			{
				properties.SetAttr(2270, reader.ReadIntPoints(state));
			}
			else if (name == StringTable2.Lookup(-2076275468))
			{
				properties.SetAttr(2210, DocumentEnumMapper.ParseOrientation(reader.GetValue()));
			}
			else if (name == StringTable2.Lookup(-2076743103))
			{
				properties.SetAttr(2090, reader.ValueInt());
			}
			else
			{
				reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Unknown, reader.GetLocalName());
			}
		}
	}

	private static void ReadPageMargins(ReaderBase2 reader, SectionProperties properties, ParseState3 state)
	{
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076939414))
			{
				properties.SetAttr(2300, reader.ReadIntPoints(state));
			}
			else if (name == StringTable2.Lookup(-2076799633))
			{
				properties.SetAttr(2290, reader.ReadIntPoints(state));
			}
			else if (name == StringTable2.Lookup(-2076799589))
			{
				properties.SetAttr(2310, reader.ReadIntPoints(state));
			}
			else if (name == StringTable2.Lookup(-2076939395))
			{
				properties.SetAttr(2280, reader.ReadIntPoints(state));
			}
			else if (name == StringTable2.Lookup(-2076982218))
			{
				// Only these two margin values pass through MathUtil.Normalize; the other margins
				// are stored as read.
				properties.SetAttr(2320, MathUtil.Normalize(reader.ReadIntPoints(state)));
			}
			else if (name == StringTable2.Lookup(-2076982213))
			{
				properties.SetAttr(2330, MathUtil.Normalize(reader.ReadIntPoints(state)));
			}
			else if (name == StringTable2.Lookup(-2076275481))
			{
				properties.SetAttr(2312, reader.ReadIntPoints(state));
			}
			else
			{
				reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Unknown, reader.GetLocalName());
			}
		}
	}

	/// <summary>
	/// Both paper-source attributes are stored as plain integers under keys 2070 and 2080.
	/// </summary>
	private static void ReadPaperSource(ReaderBase2 reader, SectionProperties properties)
	{
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076922638))
			{
				properties.SetAttr(2070, reader.ValueInt());
			}
			else if (name == StringTable2.Lookup(-2076876572))
			{
				properties.SetAttr(2080, reader.ValueInt());
			}
			else
			{
				reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Unknown, reader.GetLocalName());
			}
		}
	}

	private static void ReadPageBorders(ReaderBase2 reader, SectionProperties properties)
	{
		string name;
		while (reader.HasAttributes())
		{
			name = reader.GetLocalName();
			// Either of two attribute names sets key 2230 to true or false from two recognised
			// values; any other value raises a warning that carries the value, not the name.
			if (name == StringTable2.Lookup(-2076274926) || name == StringTable2.Lookup(-2076274931))
			{
				string value = reader.GetValue();
				if (value == StringTable2.Lookup(-2076274852))
				{
					properties.SetAttr(2230, true);
				}
				else if (value == StringTable2.Lookup(-2076274872))
				{
					properties.SetAttr(2230, false);
				}
				else
				{
					reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Unknown, reader.GetValue());
				}
			}
			else if (name == StringTable2.Lookup(-2076440638))
			{
				properties.SetAttr(2220, DocumentEnumMapper.ParsePageBorderAppliesTo(reader.GetValue()));
			}
			else if (name == StringTable2.Lookup(-2076274881) || name == StringTable2.Lookup(-2076274898))
			{
				properties.SetAttr(2240, DocumentEnumMapper.ParsePageBorderDistanceFrom(reader.GetValue()));
			}
			else
			{
				reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Unknown, reader.GetLocalName());
			}
		}

		// Runs after all attributes have been consumed; each of the four known child names is read
		// as a border under its own key.
		while (reader.ReadChild(StringTable2.Lookup(-2076275594)))
		{
			name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076939414))
			{
				properties.SetAttr(2130, reader.ReadBorder());
			}
			else if (name == StringTable2.Lookup(-2076939395))
			{
				properties.SetAttr(2140, reader.ReadBorder());
			}
			else if (name == StringTable2.Lookup(-2076799589))
			{
				properties.SetAttr(2150, reader.ReadBorder());
			}
			else if (name == StringTable2.Lookup(-2076799633))
			{
				properties.SetAttr(2160, reader.ReadBorder());
			}
			else
			{
				reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Unknown, reader.GetLocalName());
			}
		}
	}

	private static void ReadLineNumbering(ReaderBase2 reader, SectionProperties properties, ParseState3 state)
	{
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076274875) || name == StringTable2.Lookup(-2076274825))
			{
				properties.SetAttr(2120, reader.ValueInt());
			}
			else if (name == StringTable2.Lookup(-2077014167))
			{
				// Key 2180 stores the parsed value plus one; for example, an attribute of 0 is
				// stored as 1.
				properties.SetAttr(2180, reader.ValueInt() + 1);
			}
			else if (name == StringTable2.Lookup(-2076274848))
			{
				properties.SetAttr(2400, reader.ReadIntPoints(state));
			}
			else if (name == StringTable2.Lookup(-2076255248))
			{
				properties.SetAttr(2110, DocumentEnumMapper.ParseLineNumberRestartMode(reader.GetValue()));
			}
			else
			{
				reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Unknown, reader.GetLocalName());
			}
		}
	}

	/// <summary>
	/// Takes the writer rather than the reader because it needs IsDocx, both to pick the
	/// number-style parser and to tag warnings as Docx or WordML instead of Unknown.
	/// </summary>
	private static void ReadPageNumbering(DocumentWriter3 writer, SectionProperties properties)
	{
		ReaderBase2 reader = writer.GetReader();
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076274799))
			{
				// DOCX values go through EnumStringConverter, while other input goes through
				// FractionParser; both results are passed to SetPageNumbering.
				properties.SetPageNumbering(writer.IsDocx() ? EnumStringConverter.ParseNumberStyle(reader.GetValue()) : FractionParser.ParseStyle(reader.GetValue()));
			}
			else if (name == StringTable2.Lookup(-2077014167))
			{
				// Setting a starting number also turns on restart, so the number takes effect
				// without a separate restart attribute.
				properties.SetPageStartingNumber(reader.ValueInt());
				properties.SetRestartPageNumbering(true);
			}
			else if (name == StringTable2.Lookup(-2076274801) || name == StringTable2.Lookup(-2076274753))
			{
				properties.SetHeadingLevelForChapter(reader.ValueInt());
			}
			else if (name == StringTable2.Lookup(-2076274770) || name == StringTable2.Lookup(-2076274728))
			{
				// These two names also call SetPageNumbering, but with the result of
				// ParseChapterPageSeparator.
				properties.SetPageNumbering(DocumentEnumMapper.ParseChapterPageSeparator(reader.GetValue()));
			}
			else
			{
				reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, writer.IsDocx() ? ZenbeMex.WarningSource.Docx : ZenbeMex.WarningSource.WordML, reader.GetLocalName());
			}
		}
	}

	private static void ReadColumns(ReaderBase2 reader, SectionProperties properties, ParseState3 state)
	{
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076407336))
			{
				properties.SetAttr(2350, reader.ValueInt());
			}
			else if (name == StringTable2.Lookup(-2076955848))
			{
				properties.SetAttr(2060, reader.ValueBool());
			}
			else if (name == StringTable2.Lookup(-2076887777))
			{
				properties.SetAttr(2370, reader.ReadIntPoints(state));
			}
			else if (name == StringTable2.Lookup(-2076274743))
			{
				properties.SetAttr(2360, reader.ValueBool());
			}
			else
			{
				reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Unknown, reader.GetLocalName());
			}
		}

		// Column children are collected first; key 2380 is written only if at least one column was
		// read, so an element without column children sets nothing there.
		ColumnCollection columns = new ColumnCollection();
		while (reader.ReadChild(StringTable2.Lookup(-2076190655)))
		{
			if (reader.GetLocalName() == StringTable2.Lookup(-2076764499))
			{
				columns.AddColumn(ReadColumn(reader, state));
			}
			else
			{
				reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Unknown, reader.GetLocalName());
			}
		}

		if (columns.GetColumnCount() > 0)
		{
			properties.SetAttr(2380, columns);
		}
	}

	/// <summary>
	/// Builds one column from a child's width and space-after attributes; a child with no
	/// attributes still yields a column, which is added.
	/// </summary>
	private static ZenbeMex.TextColumn ReadColumn(ReaderBase2 reader, ParseState3 state)
	{
		ZenbeMex.TextColumn column = new ZenbeMex.TextColumn();
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076887482))
			{
				column.SetWidth(reader.ReadIntPoints(state));
			}
			else if (name == StringTable2.Lookup(-2076887777))
			{
				column.SetSpaceAfter(reader.ReadIntPoints(state));
			}
			else
			{
				reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Unknown, reader.GetLocalName());
			}
		}

		return column;
	}

	private static void ReadDocGrid(ReaderBase2 reader, SectionProperties properties)
	{
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			// Uses the same name lookup as the section-start child in ReadShapeOptions, but here
			// the value is parsed as a section layout mode.
			if (name == StringTable2.Lookup(-2076907344))
			{
				ZenbeMex.SectionLayoutMode layoutMode = DocumentEnumMapper.ParseSectionLayoutMode(reader.GetValue());
				properties.SetAttr(2430, layoutMode);
			}
			else if (name == StringTable2.Lookup(-2076274696) || name == StringTable2.Lookup(-2076274712))
			{
				// Each of keys 2170 and 2420 accepts either of two attribute names and stores a
				// plain integer.
				properties.SetAttr(2170, reader.ValueInt());
			}
			else if (name == StringTable2.Lookup(-2076275169) || name == StringTable2.Lookup(-2076275185))
			{
				properties.SetAttr(2420, reader.ValueInt());
			}
			else
			{
				reader.EmitWarning(ZenbeMex.WarningType.MinorFormattingLoss, ZenbeMex.WarningSource.Unknown, reader.GetLocalName());
			}
		}
	}
}
