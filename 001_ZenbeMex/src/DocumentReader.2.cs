/*
 * Reads one part of a package stream and builds a ChartSeriesOptions tree from its nested
 * elements, with one PathDataStream reader shared through the DocumentContext9. LoadDocument wraps
 * the inputs in a context. ReadDocument finds the part, normalizes lists and pushes the reader.
 * Most element readers take their attributes first, call MoveToElement, then loop over children
 * and branch on local name, either reading them, warning about data loss, or skipping them. Each
 * nested reader returns a new object, which the caller stores on its parent. The Parse helpers map
 * attribute strings to enums, and FieldReference builds a positioned element from fixed-width
 * codes cut from a text.
 */
using System;
using ZenbeMex;

internal sealed class DocumentReader
{
	/// <summary>
	/// Entry point. The result is null when the part is missing, or when neither of the two
	/// matching levels below it is ever reached.
	/// </summary>
	internal static ChartSeriesOptions LoadDocument(System.IO.Stream stream, ZenbeMex.Loading.LoadOptions loadOptions, ZenbeMex.Document document)
	{
		return ReadDocument(new DocumentContext9(stream, loadOptions, document));
	}

	private static ChartSeriesOptions ReadDocument(DocumentContext9 context)
	{
		// FindPart gets a one-name array. A null result returns at once, so lists are not
		// normalized and no reader is pushed.
		DocumentSource source = context.GetPackage().FindPart(new string[] { StringTable2.Lookup(-2076285276) });
		if (source == null)
			return null;

		// Runs only when the part exists, and before any element is read.
		ListStyleNormalizer.NormalizeLists(context);

		PathDataStream reader = new PathDataStream(source.GetBuffer());
		// The nested methods take this same reader back through context.GetReader(), so the
		// position they leave behind is where the loop here carries on.
		context.PushReader(reader);

		DocumentContext9.StartElement(context, StringTable2.Lookup(-2076305133));
		ChartSeriesOptions result = null;
		// ReadNextChild with the parent's name yields one child per pass until that element
		// closes. If several body children appear, the last one read sets the result.
		while (reader.ReadNextChild(StringTable2.Lookup(-2076305133)))
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076305148))
				WatermarkCleaner.RemoveWatermarkShapes(context, null);
			else if (name == StringTable2.Lookup(-2076873809))
				result = ReadBody(context);
			else if (name == StringTable2.Lookup(-2076305107) || name == StringTable2.Lookup(-2076305065))
				context.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2076305087));
			else
				reader.SkipToEnd();
		}

		return result;
	}

	/// <summary>
	/// Same child-loop pattern one level down. The result stays null unless the single matching
	/// child is found, and a later match replaces an earlier one.
	/// </summary>
	private static ChartSeriesOptions ReadBody(DocumentContext9 context)
	{
		ChartSeriesOptions result = null;
		while (context.GetReader().ReadNextChild(StringTable2.Lookup(-2076873809)))
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076794031))
				result = ReadSection(context);
			else if (name == StringTable2.Lookup(-2076718242)
				|| name == StringTable2.Lookup(-2076721033)
				|| name == StringTable2.Lookup(-2076305053)
				|| name == StringTable2.Lookup(-2076312160)
				|| name == StringTable2.Lookup(-2076304996)
				|| name == StringTable2.Lookup(-2076305023))
				context.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2076304969));
			else
				context.GetReader().SkipToEnd();
		}
		return result;
	}

	private static ChartSeriesOptions ReadSection(DocumentContext9 context)
	{
		ChartSeriesOptions result = null;
		while (context.GetReader().ReadNextChild(StringTable2.Lookup(-2076794031)))
		{
			string name = context.GetReader().GetLocalName();
			// This child has the same local name as its parent element, and ReadSeriesOptions
			// loops over children under that same name again.
			if (name == StringTable2.Lookup(-2076794031))
				result = ReadSeriesOptions(context);
			else if (name == StringTable2.Lookup(-2076304987))
				DirectiveHandler.Process(context);
			else if (name == StringTable2.Lookup(-2076304946)
				|| name == StringTable2.Lookup(-2076304917)
				|| name == StringTable2.Lookup(-2076305324)
				|| name == StringTable2.Lookup(-2076305284)
				|| name == StringTable2.Lookup(-2076305199)
				|| name == StringTable2.Lookup(-2076305212)
				|| name == StringTable2.Lookup(-2076305392)
				|| name == StringTable2.Lookup(-2076305404)
				|| name == StringTable2.Lookup(-2076305374)
				|| name == StringTable2.Lookup(-2076305308)
				|| name == StringTable2.Lookup(-2076305260)
				|| name == StringTable2.Lookup(-2076305223))
				context.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2076305169));
			else
				context.GetReader().SkipToEnd();
		}
		return result;
	}

	private static ChartSeriesOptions ReadSeriesOptions(DocumentContext9 context)
	{
		// Each pass of HasAttributes handles one attribute. Unknown names go to
		// WarnUnsupportedAttribute, while the listed ones raise a data-loss warning. Attribute
		// warnings pass false and element warnings pass true throughout this reader.
		ChartSeriesOptions result = new ChartSeriesOptions(context.GetDocument());
		while (context.GetReader().HasAttributes())
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076304612))
				result.SetId(context.GetReader().GetValue());
			else if (name == StringTable2.Lookup(-2076904322))
				result.SetWidth(MathUtils.ParseDouble(context.GetReader().GetValue()));
			else if (name == StringTable2.Lookup(-2076904362))
				result.SetHeight(MathUtils.ParseDouble(context.GetReader().GetValue()));
			else if (name == StringTable2.Lookup(-2076304637) || name == StringTable2.Lookup(-2076304586))
				context.Warn(WarningType.DataLoss, false, StringTable2.Lookup(-2076304604));
			else if (name == StringTable2.Lookup(-2076940238))
				result.SetBrush(ParseChartKind(context.GetReader().GetValue()));
			else
				context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076304604), context.GetReader().GetLocalName());
		}

		// Moves the reader off the last attribute and back to the element, so the child loop that
		// follows starts from the element and not from an attribute position.
		context.GetReader().MoveToElement();
		while (context.GetReader().ReadNextChild(StringTable2.Lookup(-2076794031)))
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076873820))
			{
				// The outline node is created and set first, so ImportBlocks fills the same
				// instance that GetOutline returns.
				result.SetOutline(new SourceNode2(context.GetDocument()));
				ContentImporter2.ImportBlocks(context, result.GetOutline());
			}
			else if (name == StringTable2.Lookup(-2076325595))
				result.SetShadow(ReadMeasurement(context));
			else if (name == StringTable2.Lookup(-2076304566))
				result.SetGlow(ReadOptionSet(context, result.GetBrush()));
			else if (name == StringTable2.Lookup(-2076873805))
				result.SetReflection(ReadContainer(context));
			else if (name == StringTable2.Lookup(-2076982213) || name == StringTable2.Lookup(-2076428166))
				context.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2076304604));
			else
				context.GetReader().SkipToEnd();
		}

		return result;
	}

	/// <summary>
	/// Shared by ReadSeriesOptions and ReadLinkedObject, which both call it for elements with the
	/// same local name. Any child other than the title element is skipped.
	/// </summary>
	private static ChildContainer ReadContainer(DocumentContext9 context)
	{
		ChildContainer result = new ChildContainer(context.GetDocument());
		while (context.GetReader().HasAttributes())
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076896511))
				result.SetMinimum(MathUtils.ParseDouble(context.GetReader().GetValue()));
			else if (name == StringTable2.Lookup(-2076887426))
				result.SetMaximum(MathUtils.ParseDouble(context.GetReader().GetValue()));
			else if (name == StringTable2.Lookup(-2076304612))
				result.SetId(context.GetReader().GetValue());
			else if (name == StringTable2.Lookup(-2076304518))
				result.SetFormat(context.GetReader().GetValue());
			else
				context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076304535), context.GetReader().GetLocalName());
		}

		context.GetReader().MoveToElement();
		while (context.GetReader().ReadNextChild(StringTable2.Lookup(-2076873805)))
		{
			if (context.GetReader().GetLocalName() == StringTable2.Lookup(-2076887490))
				result.SetTitle(context.GetReader().ReadText());
			else
				context.GetReader().SkipToEnd();
		}

		return result;
	}

	/// <summary>
	/// The kind argument is handed to each paragraph child as its starting kind. The two looked-up
	/// names that set width and height in ReadSeriesOptions set left and top here, and the literal
	/// "x" and "y" set width and height.
	/// </summary>
	private static OptionSet ReadOptionSet(DocumentContext9 context, ChartKind kind)
	{
		OptionSet result = new OptionSet(context.GetDocument());

		while (context.GetReader().HasAttributes())
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076304612))
				result.SetId(context.GetReader().GetValue());
			else if (name == StringTable2.Lookup(-2076904322))
				result.SetLeft(MathUtils.ParseDouble(context.GetReader().GetValue()));
			else if (name == StringTable2.Lookup(-2076904362))
				result.SetTop(MathUtils.ParseDouble(context.GetReader().GetValue()));
			else if (name == "x")
				result.SetWidth(MathUtils.ParseDouble(context.GetReader().GetValue()));
			else if (name == "y")
				result.SetHeight(MathUtils.ParseDouble(context.GetReader().GetValue()));
			else if (name == StringTable2.Lookup(-2076304896)
				|| name == StringTable2.Lookup(-2076304411)
				|| name == StringTable2.Lookup(-2076304400)
				|| name == StringTable2.Lookup(-2076304451)
				|| name == StringTable2.Lookup(-2076304481)
				|| name == StringTable2.Lookup(-2076304498)
				|| name == StringTable2.Lookup(-2076304886)
				|| name == StringTable2.Lookup(-2076304834)
				|| name == StringTable2.Lookup(-2076304424)
				|| name == StringTable2.Lookup(-2076304436)
				|| name == StringTable2.Lookup(-2076274848)
				|| name == StringTable2.Lookup(-2076847148)
				|| name == StringTable2.Lookup(-2076304844))
				context.Warn(WarningType.DataLoss, false, StringTable2.Lookup(-2076304813));
			else
				context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076304813), context.GetReader().GetLocalName());
		}

		context.GetReader().MoveToElement();
		// Entry and paragraph children are added to lists, so repeats build up. The three font
		// children use setters, so a later one replaces an earlier one.
		while (context.GetReader().ReadNextChild(StringTable2.Lookup(-2076304566)))
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076321803))
				result.AddEntry(ReadLinkedObject(context));
			else if (name == StringTable2.Lookup(-2076327384))
				result.AddChild(ReadParagraph(context, kind));
			else if (name == StringTable2.Lookup(-2076304827))
				result.SetEastAsiaFontName(ReadValueAttribute(context));
			else if (name == StringTable2.Lookup(-2076304787))
				result.SetComplexFontName(ReadValueAttribute(context));
			else if (name == StringTable2.Lookup(-2076304747))
				result.SetAsciiFontName(ReadValueAttribute(context));
			else if (name == StringTable2.Lookup(-2076326389)
				|| name == StringTable2.Lookup(-2076327731)
				|| name == StringTable2.Lookup(-2076304706))
				context.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2076304813));
			else
				context.GetReader().SkipToEnd();
		}
		return result;
	}

	/// <summary>
	/// The element name is saved before the attribute loop. While that loop runs, GetLocalName
	/// returns attribute names, and the saved name is needed for the warnings and for ending the
	/// child loop. The method returns null when the value attribute is absent.
	/// </summary>
	private static string ReadValueAttribute(DocumentContext9 context)
	{
		string elementName = context.GetReader().GetLocalName();
		string value = null;

		while (context.GetReader().HasAttributes())
		{
			if (context.GetReader().GetLocalName() == StringTable2.Lookup(-2076304612))
				value = context.GetReader().GetValue();
			else
				context.WarnUnsupportedAttribute(elementName, context.GetReader().GetLocalName());
		}

		context.GetReader().MoveToElement();
		while (context.GetReader().ReadNextChild(elementName))
		{
			// The name read here is thrown away. Every child is skipped, so only the attribute
			// value matters.
			context.GetReader().GetLocalName();
			context.GetReader().SkipToEnd();
		}

		return value;
	}

	private static ParagraphNode ReadParagraph(DocumentContext9 context, ChartKind kind)
	{
		ParagraphNode result = new ParagraphNode(context.GetDocument());
		// The kind from the parent is set first, so a kind attribute on the paragraph overrides it
		// and its absence keeps it.
		result.SetKind(kind);

		while (context.GetReader().HasAttributes())
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076304726))
				result.SetName(context.GetReader().GetValue());
			else if (name == StringTable2.Lookup(-2076940238))
				result.SetKind(ParseChartKind(context.GetReader().GetValue()));
			else if (name == StringTable2.Lookup(-2076304674))
				result.SetFormat(context.GetReader().GetValue());
			else if (name == StringTable2.Lookup(-2076304699))
				result.SetSource(context.GetReader().GetValue());
			else if (name == StringTable2.Lookup(-2076304612))
				result.SetId(context.GetReader().GetValue());
			else
				context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076304667), context.GetReader().GetLocalName());
		}

		context.GetReader().MoveToElement();
		while (context.GetReader().ReadNextChild(StringTable2.Lookup(-2076327384)))
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076304118))
				result.GetTabStops().Add(ReadTabStops(context));
			else if (name == StringTable2.Lookup(-2076304071))
				result.SetAxis(ReadAxis(context));
			else if (name == StringTable2.Lookup(-2076304088))
				result.SetLinkValue(ReadLinkValue(context));
			else if (name == StringTable2.Lookup(-2076304037)
				|| name == StringTable2.Lookup(-2076304051)
				|| name == StringTable2.Lookup(-2076304004))
				context.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2076304667));
			else
				context.GetReader().SkipToEnd();
		}

		return result;
	}

	/// <summary>
	/// Reads attributes only. The result is an empty string, not null, when the expected attribute
	/// is missing.
	/// </summary>
	private static string ReadLinkValue(DocumentContext9 context)
	{
		string value = string.Empty;
		while (context.GetReader().HasAttributes())
		{
			if (context.GetReader().GetLocalName() == StringTable2.Lookup(-2076304844))
				value = context.GetReader().GetValue();
			else
				context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076304027), context.GetReader().GetLocalName());
		}
		return value;
	}

	/// <summary>
	/// Uses the reader's own ValueDouble for minimum and maximum, while the other readers use
	/// MathUtils.ParseDouble. ReadParagraph and ReadTabStops both call it.
	/// </summary>
	private static ChartAxis2 ReadAxis(DocumentContext9 context)
	{
		ChartAxis2 result = new ChartAxis2(context.GetDocument());
		while (context.GetReader().HasAttributes())
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076304612))
				result.SetId(context.GetReader().GetValue());
			else if (name == StringTable2.Lookup(-2076896511))
				result.SetMinimum(context.GetReader().ValueDouble());
			else if (name == StringTable2.Lookup(-2076887426))
				result.SetMaximum(context.GetReader().ValueDouble());
			else
				context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076304071), context.GetReader().GetLocalName());
		}

		context.GetReader().MoveToElement();
		while (context.GetReader().ReadNextChild(StringTable2.Lookup(-2076304071)))
		{
			if (context.GetReader().GetLocalName() == StringTable2.Lookup(-2076887490))
				result.SetTitle(context.GetReader().ReadText());
			else
				context.GetReader().SkipToEnd();
		}

		return result;
	}

	/// <summary>
	/// The index comes from ValueInt. An axis child is read with ReadAxis, and a later axis child
	/// replaces an earlier one.
	/// </summary>
	private static TabStopList ReadTabStops(DocumentContext9 context)
	{
		TabStopList result = new TabStopList(context.GetDocument());
		while (context.GetReader().HasAttributes())
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076303990))
				result.SetIndex(context.GetReader().ValueInt());
			else if (name == StringTable2.Lookup(-2076304612))
				result.SetId(context.GetReader().GetValue());
			else
				context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076303941), context.GetReader().GetLocalName());
		}

		context.GetReader().MoveToElement();
		while (context.GetReader().ReadNextChild(StringTable2.Lookup(-2076304118)))
		{
			if (context.GetReader().GetLocalName() == StringTable2.Lookup(-2076304071))
				result.SetAxis(ReadAxis(context));
			else
				context.GetReader().SkipToEnd();
		}

		return result;
	}

	/// <summary>
	/// The reference attribute goes through ParseAlignment, which throws on an unknown value, so a
	/// bad value stops the whole load rather than falling back.
	/// </summary>
	private static LinkedObject ReadLinkedObject(DocumentContext9 context)
	{
		LinkedObject result = new LinkedObject(context.GetDocument());
		while (context.GetReader().HasAttributes())
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076303956))
				result.Reference(ParseAlignment(context.GetReader().GetValue()));
			else if (name == StringTable2.Lookup(-2076914704))
				result.Title(context.GetReader().GetValue());
			else if (name == StringTable2.Lookup(-2076304612))
				result.SetId(context.GetReader().GetValue());
			else
				context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076303908), context.GetReader().GetLocalName());
		}

		context.GetReader().MoveToElement();
		while (context.GetReader().ReadNextChild(StringTable2.Lookup(-2076321803)))
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076303933))
				result.Description(ReadDescription(context));
			else if (name == StringTable2.Lookup(-2076357793))
				ReadLinkUrl(result, context);
			else if (name == StringTable2.Lookup(-2076873805))
				result.Container(ReadContainer(context));
			else
				context.GetReader().SkipToEnd();
		}

		return result;
	}

	/// <summary>
	/// Both attributes are gathered into locals before anything is assigned, because where the url
	/// goes depends on the kind, and the kind may come after the url. If the kind matches neither
	/// value, or is absent, the url is dropped.
	/// </summary>
	private static void ReadLinkUrl(LinkedObject linkedObject, DocumentContext9 context)
	{
		string kind = string.Empty;
		string url = string.Empty;

		while (context.GetReader().HasAttributes())
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076940238))
				kind = context.GetReader().GetValue();
			else if (name == StringTable2.Lookup(-2076304612))
				url = context.GetReader().GetValue();
			else
				context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076303886), context.GetReader().GetLocalName());
		}

		if (kind == StringTable2.Lookup(-2076801726))
			linkedObject.SourceUrl(url);
		else if (kind == StringTable2.Lookup(-2076801666))
			linkedObject.TargetUrl(url);
	}

	/// <summary>
	/// Reads attributes only and defaults to an empty string when the value attribute is missing.
	/// </summary>
	private static string ReadDescription(DocumentContext9 context)
	{
		string description = string.Empty;
		while (context.GetReader().HasAttributes())
		{
			if (context.GetReader().GetLocalName() == StringTable2.Lookup(-2076304844))
				description = context.GetReader().GetValue();
			else
				context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076303903), context.GetReader().GetLocalName());
		}

		return description;
	}

	/// <summary>
	/// Mode and legend kind go through parsers that fall back instead of throwing. A title child is
	/// not read and only raises a data-loss warning.
	/// </summary>
	private static TextMeasurement ReadMeasurement(DocumentContext9 context)
	{
		TextMeasurement result = new TextMeasurement(context.GetDocument());
		while (context.GetReader().HasAttributes())
		{
			string name = context.GetReader().GetLocalName();
			if (name == StringTable2.Lookup(-2076304374))
				result.SetMode(ParseToggle(context.GetReader().GetValue()));
			else if (name == StringTable2.Lookup(-2076304321))
				result.SetLegendKind(ParseLegendKind(context.GetReader().GetValue()));
			else if (name == StringTable2.Lookup(-2076304612))
				result.SetId(context.GetReader().GetValue());
			else if (name == "x")
				result.SetX(MathUtils.ParseDouble(context.GetReader().GetValue()));
			else if (name == "y")
				result.SetY(MathUtils.ParseDouble(context.GetReader().GetValue()));
			else if (name == StringTable2.Lookup(-2076304351) || name == StringTable2.Lookup(-2076304310))
				context.Warn(WarningType.DataLoss, false, StringTable2.Lookup(-2076304274));
			else
				context.WarnUnsupportedAttribute(StringTable2.Lookup(-2076304274), context.GetReader().GetLocalName());
		}

		context.GetReader().MoveToElement();
		while (context.GetReader().ReadNextChild(StringTable2.Lookup(-2076325595)))
		{
			if (context.GetReader().GetLocalName() == StringTable2.Lookup(-2076887490))
				context.Warn(WarningType.DataLoss, true, StringTable2.Lookup(-2076304274));
			else
				context.GetReader().SkipToEnd();
		}

		return result;
	}

	/// <summary>
	/// Unlike the other parsers, this one throws ArgumentException when nothing matches. Two of its
	/// keys are the same lookups used as the minimum and maximum attribute names in ReadContainer
	/// and ReadAxis.
	/// </summary>
	private static AlignmentKind2 ParseAlignment(string value)
	{
		if (value == StringTable2.Lookup(-2076887434))
			return AlignmentKind2.Center;
		if (value == StringTable2.Lookup(-2076896511))
			return AlignmentKind2.Start;
		if (value == StringTable2.Lookup(-2076887426))
			return AlignmentKind2.End;
		throw new System.ArgumentException(StringTable2.Lookup(-2076304237));
	}

	/// <summary>
	/// An unmatched value returns Kind6, the same result as the seventh listed value. Kind7 and
	/// Kind6 use the same two lookup keys that ParseToggle maps to On and Off.
	/// </summary>
	private static LegendKind ParseLegendKind(string value)
	{
		if (value == StringTable2.Lookup(-2076304200))
			return LegendKind.Kind1;
		if (value == StringTable2.Lookup(-2076304209))
			return LegendKind.Kind2;
		if (value == StringTable2.Lookup(-2076304164))
			return LegendKind.Kind3;
		if (value == StringTable2.Lookup(-2076304178))
			return LegendKind.Kind4;
		if (value == StringTable2.Lookup(-2076799589))
			return LegendKind.Kind5;
		if (value == StringTable2.Lookup(-2077014167))
			return LegendKind.Kind7;
		if (value == StringTable2.Lookup(-2076934422))
			return LegendKind.Kind6;
		if (value == StringTable2.Lookup(-2076939414))
			return LegendKind.Kind8;

		return LegendKind.Kind6;
	}

	/// <summary>
	/// Only the first key gives On. The second key and any other value, including null, give Off.
	/// </summary>
	private static ToggleKind ParseToggle(string value)
	{
		if (value == StringTable2.Lookup(-2077014167))
			return ToggleKind.On;
		if (value == StringTable2.Lookup(-2076934422))
			return ToggleKind.Off;
		return ToggleKind.Off;
	}

	/// <summary>
	/// An unmatched value falls back to Kind1, the same result as the second listed value, so an
	/// unknown string cannot be told apart from that one.
	/// </summary>
	private static ChartKind ParseChartKind(string value)
	{
		if (value == StringTable2.Lookup(-2076304130))
			return ChartKind.Kind0;
		if (value == StringTable2.Lookup(-2076303613))
			return ChartKind.Kind1;
		if (value == StringTable2.Lookup(-2076303588))
			return ChartKind.Kind8;
		if (value == StringTable2.Lookup(-2076303565))
			return ChartKind.Kind2;
		if (value == StringTable2.Lookup(-2076303584))
			return ChartKind.Kind3;
		if (value == StringTable2.Lookup(-2076303531))
			return ChartKind.Kind4;
		if (value == StringTable2.Lookup(-2076304147))
			return ChartKind.Kind6;
		if (value == StringTable2.Lookup(-2076303492))
			return ChartKind.Kind5;
		if (value == StringTable2.Lookup(-2076303518))
			return ChartKind.Kind7;
		if (value == StringTable2.Lookup(-2076303472))
			return ChartKind.Kind10;
		if (value == StringTable2.Lookup(-2076303482))
			return ChartKind.Kind9;
		if (value == StringTable2.Lookup(-2076303446))
			return ChartKind.Kind11;
		return ChartKind.Kind1;
	}
}

/// <summary>
/// An element whose length comes from a byte range found through its segment, not from its text.
/// </summary>
internal sealed class FieldReference : DelimitedElement
{
	/// <summary>
	/// The offset of the byte range chosen in Create. ComputeLength returns it as the length.
	/// </summary>
	private readonly int rangeOffset;

	private FieldReference(int position, string text, string key, int relativePosition, int rangeOffset) : base(position, text, key, relativePosition)
	{
		this.rangeOffset = rangeOffset;
	}

	/// <summary>
	/// The text must be at least 40 characters long, because the two fixed slices end at index 25
	/// and index 40. If either code fails to decode, or the segment id is past the end of the
	/// array, the result is null.
	/// </summary>
	internal static FieldReference Create(string text, ByteRange[] ranges, DataSegment[] segments)
	{
		string segmentCode = text.Substring(21, 4);
		string offsetCode;
		DataSegment segment;
		ByteRange range;
		int position;
		int id;
		if (!Base32Codec.TryDecode(segmentCode, out id) || id >= segments.Length)
			return null;

		// Characters 30 to 39 hold the offset code. Characters 25 to 29, between the two codes,
		// are not read.
		offsetCode = text.Substring(30, 10);
		string key;
		int offset;
		if (!Base32Codec.TryDecode(offsetCode, out offset))
			return null;

		segment = segments[id];
		// The segment's flags pick the byte range, and its code gives the base position.
		range = ranges[segment.GetFlags()];
		// For example, a segment code of 100 and a decoded offset of 5 give position 105. With a
		// range prefix size of 20, the relative position passed below is 85.
		position = segment.GetCode() + offset;
		// The key is a looked-up prefix followed by both raw code strings, so two texts with the
		// same codes produce equal keys.
		key = StringTable2.Lookup(-2076929819) + segmentCode + offsetCode;
		return new FieldReference(position, text, key, position - range.GetPrefixSize(), range.GetOffset());
	}

	internal override int ComputeLength()
	{
		return this.rangeOffset;
	}
}
