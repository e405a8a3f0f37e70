/// <summary>
/// Reads one element from the context's reader and turns it into a node by dispatching on the
/// element's local name. Leaf readers build a node from attributes, which are parsed with the
/// context's ParseState3. Container readers use ReadUntilElement with their own name to walk their
/// children, recurse through ReadElement or ElementParser2, and skip children they don't recognise.
/// An unrecognised element is skipped and yields null, so callers must handle a null result.
/// </summary>
internal sealed class ElementParser : ReaderBase
{
	#region Private Methods

	private ElementParser()
	{
	}

	/// <summary>
	/// Names are compared in order and the first match wins. Two names return fixed node instances
	/// without reading any attributes or children.
	/// </summary>
	internal static ElementNode3 ReadElement(ReaderContext context)
	{
		string name = context.GetReader().GetLocalName();

		if (name == StringTable2.Lookup(-2076314738))
			return ReadSimpleNode(context);
		if (name == StringTable2.Lookup(-2076314666))
			return ReadSplitList(context);
		if (name == StringTable2.Lookup(-2076314696))
			return CreateEmptyNode();
		if (name == StringTable2.Lookup(-2076800070))
			return ReadTransformGroup(context);
		if (name == StringTable2.Lookup(-2076314710))
			return ReadClipRange(context);
		if (name == StringTable2.Lookup(-2076314644))
			return ReadFlagPair(context);
		if (name == StringTable2.Lookup(-2076315111))
			return ReadNamedNode(context);
		if (name == StringTable2.Lookup(-2076315122))
			return new FixedKindSource();
		if (name == StringTable2.Lookup(-2076315085))
			return new PlaceholderShape();
		if (name == StringTable2.Lookup(-2076315102))
			return ReadGroupNode(context);
		if (name == StringTable2.Lookup(-2076800895))
			return ReadElementSequence(context);
		if (name == StringTable2.Lookup(-2076315053))
			return ReadScaledValue(context);
		if (name == StringTable2.Lookup(-2076314682))
			return ReadTextNode(context);
		if (name == StringTable2.Lookup(-2076314716))
			return ReadSingleNode(context);
		if (name == StringTable2.Lookup(-2076315071))
			return ReadListElements(context);
		if (name == StringTable2.Lookup(-2076314634))
			return ReadValueList(context);
		if (name == StringTable2.Lookup(-2076800492))
			return ReadCoordinatePair(context);

		// Skipping consumes the whole unknown element, so a parent's ReadUntilElement loop resumes
		// at the next sibling. The null result is how ReadElementSequence knows to add nothing.
		ReaderBase.SkipElement(context.GetReader());
		return null;
	}

	internal static PointPairNode ReadCoordinatePair(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		ParseState3 state = context.GetState();

		PointPairNode result = new PointPairNode();
		// A missing attribute reaches ParseDouble as an empty string. The same pattern is used by
		// every NumberFormatter2-based reader below.
		result.SetX(NumberFormatter2.ParseDouble(reader.GetAttribute(StringTable2.Lookup(-2076315017), string.Empty), state));
		result.SetY(NumberFormatter2.ParseDouble(reader.GetAttribute(StringTable2.Lookup(-2076313310), string.Empty), state));
		return result;
	}

	internal static ValueListNode ReadValueList(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		ParseState3 state = context.GetState();

		ValueListNode result = new ValueListNode();
		// The angle goes through GetAttributeDouble with a fallback of 0 and ignores the parse
		// state. The two values after it use NumberFormatter2 with that state.
		result.SetAngle(new Angle(reader.GetAttributeDouble(StringTable2.Lookup(-2076313310), 0d)));
		result.SetFirst(NumberFormatter2.ParseDouble(reader.GetAttribute(StringTable2.Lookup(-2076800070), string.Empty), state));
		result.SetSecond(NumberFormatter2.ParseDouble(reader.GetAttribute(StringTable2.Lookup(-2076800060), string.Empty), state));
		return result;
	}

	internal static ListNode ReadListElements(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();

		ListNode result = new ListNode();
		result.SetAlignment(DrawingEnumMaps.ParseListLevelAlignment(reader.GetAttribute(StringTable2.Lookup(-2076315027), string.Empty)));
		// Passing this element's own name makes the loop cover only its children. Only the six
		// listed child names are handed to FieldCodeParser, and each result is appended in
		// document order.
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076315071)))
		{
			string childName = reader.GetLocalName();
			if (childName == StringTable2.Lookup(-2076322234) ||
				childName == StringTable2.Lookup(-2076322185) ||
				childName == StringTable2.Lookup(-2076322159) ||
				childName == StringTable2.Lookup(-2076322208) ||
				childName == StringTable2.Lookup(-2076322115) ||
				childName == StringTable2.Lookup(-2076322136))
			{
				result.AddItem(FieldCodeParser.ParseNode(context));
			}
			else
			{
				ReaderBase.SkipElement(reader);
			}
		}
		return result;
	}

	internal static ResourceCarrier ReadSingleNode(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		ParseState3 state = context.GetState();

		ResourceCarrier result = new ResourceCarrier();
		// The whole element is delegated to ElementParser2.CreateAndParse. ReadGroupNode does the
		// same and differs only in the wrapping node type.
		result.SetResource(ElementParser2.CreateAndParse(reader, state));
		return result;
	}

	internal static ScaledNode ReadTextNode(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		ParseState3 state = context.GetState();

		ScaledNode result = new ScaledNode();
		result.SetScale(NumberFormatter2.ParseDouble(reader.GetAttribute(StringTable2.Lookup(-2076887082), string.Empty), state));
		return result;
	}

	internal static MeasureValue2 ReadScaledValue(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		ParseState3 state = context.GetState();

		MeasureValue2 result = new MeasureValue2();
		result.Measure(NumberFormatter2.ParseDouble(reader.GetAttribute(StringTable2.Lookup(-2076315017), string.Empty), 1d, state));
		return result;
	}

	internal static SequenceNode ReadElementSequence(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();

		SequenceNode result = new SequenceNode();
		// There are two levels here. The outer loop walks the sequence's children and enters only
		// the one wrapper name. The inner loop dispatches each child of that wrapper through
		// ReadElement and drops null results, so unknown children leave no gap in the item list.
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076800895)))
		{
			if (reader.GetLocalName() == StringTable2.Lookup(-2076314983))
			{
				while (reader.ReadUntilElement(StringTable2.Lookup(-2076314983)))
				{
					ElementNode3 child = ReadElement(context);
					if (child != null)
						result.GetItems().Add(child);
				}
			}
			else
			{
				ReaderBase.SkipElement(reader);
			}
		}
		return result;
	}

	internal static ItemReference ReadGroupNode(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		ParseState3 state = context.GetState();
		ItemReference result = new ItemReference();
		result.Content(ElementParser2.CreateAndParse(reader, state));
		return result;
	}

	internal static NamedNode2 ReadNamedNode(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		ParseState3 state = context.GetState();
		NamedNode2 result = new NamedNode2();
		result.SetValue(NumberFormatter2.ParseDouble(reader.GetAttribute(StringTable2.Lookup(-2076314986), string.Empty), state));
		return result;
	}

	internal static LineStyle3 ReadFlagPair(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		LineStyle3 result = new LineStyle3();
		// Weight falls back to 0 and visibility falls back to true when their attributes are
		// absent.
		result.Weight(reader.GetAttributeDouble(StringTable2.Lookup(-2076907123), 0d));
		result.Visible(reader.GetAttributeBool(StringTable2.Lookup(-2076315007), true));
		return result;
	}

	internal static Measurement ReadSimpleNode(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		ParseState3 state = context.GetState();
		Measurement result = new Measurement();
		result.Weight(NumberFormatter2.ParseDouble(reader.GetAttribute(StringTable2.Lookup(-2076314986), string.Empty), state));
		return result;
	}

	internal static LineOutline ReadSplitList(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		ParseState3 state = context.GetState();

		LineOutline result = new LineOutline();

		// The enabled flag falls back to true when its attribute is absent.
		result.SetEnabled(reader.GetAttributeBool(StringTable2.Lookup(-2076314946), true));

		string childName;
		// The name is captured before the loop because GetLocalName returns the current child's
		// name once the reader moves into the children.
		string elementName = reader.GetLocalName();
		while (reader.ReadUntilElement(elementName))
		{
			childName = reader.GetLocalName();
			if (childName == StringTable2.Lookup(-2076314965))
			{
				// If a start or end child appears more than once, the later one overwrites the
				// earlier one.
				result.SetStart(ElementParser2.ParseNode(reader, state));
			}
			else if (childName == StringTable2.Lookup(-2076314971))
			{
				result.SetEnd(ElementParser2.ParseNode(reader, state));
			}
			else
			{
				ReaderBase.SkipElement(reader);
			}
		}

		return result;
	}

	internal static KindMarkerElement CreateEmptyNode()
	{
		return new KindMarkerElement();
	}

	internal static ShapeLayout ReadTransformGroup(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		ParseState3 state = context.GetState();

		ShapeLayout result = new ShapeLayout();
		result.SetFirstOffset(ReadFirstOffset(reader, state));
		result.SetSecondOffset(ReadSecondOffset(reader, state));
		return result;
	}

	internal static ClipRangeNode ReadClipRange(ReaderContext context)
	{
		ReaderBase2 reader = context.GetReader();
		ParseState3 state = context.GetState();
		ClipRangeNode result = new ClipRangeNode();
		string elementName = reader.GetLocalName();
		// Children are read by position, not by name. The first child becomes the start and the
		// second becomes the end. With a single child only the start is set, and with no children
		// both stay unset.
		if (reader.ReadUntilElement(elementName))
		{
			result.SetStart(ElementParser2.CreateAndParse(reader, state));
		}
		if (reader.ReadUntilElement(elementName))
		{
			result.SetEnd(ElementParser2.CreateAndParse(reader, state));
		}
		return result;
	}

	private static double ReadSecondOffset(ReaderBase2 reader, ParseState3 state)
	{
		// Maps a value in the range −1 to 1 onto 0 to 1. For example, −1 gives 0, 0 gives 0.5 and
		// 0.5 gives (0.5 + 1) / 2 = 0.75.
		return (NumberFormatter2.ParseDouble(reader.GetAttribute(StringTable2.Lookup(-2076314927), string.Empty), state) + 1d) / 2d;
	}

	private static double ReadFirstOffset(ReaderBase2 reader, ParseState3 state)
	{
		// Uses the same (x + 1) / 2 mapping as ReadSecondOffset, applied to a different attribute.
		return (NumberFormatter2.ParseDouble(reader.GetAttribute(StringTable2.Lookup(-2076314942), string.Empty), state) + 1d) / 2d;
	}
	#endregion
}
