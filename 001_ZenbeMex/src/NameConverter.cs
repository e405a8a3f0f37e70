/*
 * Parses an element tree read by ReaderBase2 into a DocumentModel and reports problems as
 * DrawingML warnings. ParseDocument dispatches on the root element: one root fills a new model,
 * and another first loads a named fragment through ParseFragment and then reads further children
 * into it. Any other root is skipped and gives an empty model. ReadElements walks the children of
 * a parent, sends path lists, guide lists, adjust values, a text rectangle, extras and list
 * definitions to their readers, skips the rest, and then runs ValidateEntries. Names of guides and
 * adjust values gathered in guideNames let validation accept symbolic references.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Lists;
using System;
using System.Collections.Generic;

internal sealed class NameConverter : ReaderBase
{
	private readonly ReaderBase2 reader;

	private readonly ParseState3 parseState;

	/// <summary>
	/// Each converter has its own set, so names read while parsing a fragment go into the
	/// fragment's converter.
	/// </summary>
	private readonly UniqueSet<string> guideNames = new UniqueSet<string>();

	private NameConverter(ReaderBase2 reader, ParseState3 parseState)
	{
		this.reader = reader;
		this.parseState = parseState;
	}

	internal static DocumentModel ParseDocument(ReaderBase2 reader, ParseState3 parseState)
	{
		NameConverter converter = new NameConverter(reader, parseState);
		return converter.ParseRoot();
	}

	private DocumentModel ParseRoot()
	{
		string elementName = reader.GetElementName();
		if (elementName == StringTable2.Lookup(-2076791117))
		{
			DocumentModel model = new DocumentModel();
			// Documents read from the reader use non-strict guide handling; fragments use strict
			// handling.
			ReadElements(StringTable2.Lookup(-2076791117), false, model);
			return model;
		}
		if (elementName == StringTable2.Lookup(-2076791124))
		{
			DocumentModel linked = ParseFragment(reader.GetAttribute(StringTable2.Lookup(-2076791075), string.Empty));
			// A name that yields no fragment still gives an empty model rather than null.
			if (linked == null)
			{
				return new DocumentModel();
			}
			ReadElements(StringTable2.Lookup(-2076791124), false, linked);
			return linked;
		}
		ReaderBase.SkipElement(reader);
		return new DocumentModel();
	}

	internal static DocumentModel ParseFragment(string name)
	{
		// If StringHelper.IsValid rejects the encoded text, null is returned and the caller
		// decides what to do.
		string text = ((ITextEncoder)new PresetTextEncoder()).Encode(name);
		if (!StringHelper.IsValid(text))
		{
			return null;
		}
		string rootName = name;
		if (name == StringTable2.Lookup(-2076717074))
		{
			// For this one name, five characters are cut from each end and the rest is wrapped in
			// two other strings; for example, 30 characters keep those at positions 5 to 24. Text
			// shorter than 10 characters would make Substring throw. The root element name is
			// changed to match.
			text = StringTable2.Lookup(-2076791094) + text.Substring(5, text.Length - 10) + StringTable2.Lookup(-2076791099);
			rootName = StringTable2.Lookup(-2076791056);
		}
		// The second converter reads the fragment text with no parse state, so NoteMeasure records
		// nothing for fragments.
		NameConverter converter = new NameConverter(new ReaderBase2(text, (IDictionary<string, string>)null), null);
		DocumentModel model = new DocumentModel();
		model.SetName(name);
		converter.ReadElements(rootName, true, model);
		return model;
	}

	private void ReadElements(string parentName, bool strict, DocumentModel model)
	{
		while (reader.MoveToNextChild(parentName))
		{
			string elementName = reader.GetElementName();
			if (elementName == StringTable2.Lookup(-2076791060))
			{
				ReadPathList(model);
			}
			else if (elementName == StringTable2.Lookup(-2076794594))
			{
				ReadGuideList(model.GetGuides(), strict, reader, guideNames);
			}
			else if (elementName == StringTable2.Lookup(-2076794614))
			{
				ReadAdjustValues(model, strict);
			}
			else if (elementName == StringTable2.Lookup(-2076717074))
			{
				model.SetTextRectangle(ReadRectangle());
			}
			else if (elementName == StringTable2.Lookup(-2076794618))
			{
				ReadExtras(model);
			}
			else if (elementName == StringTable2.Lookup(-2076794574))
			{
				ReadListDefinitions(model);
			}
			else
			{
				ReaderBase.SkipElement(reader);
			}
		}
		// Validation runs after all children, so guide names read later in the element can still
		// satisfy references made by earlier entries.
		ValidateEntries(model);
	}

	private void ReadListDefinitions(DocumentModel model)
	{
		while (reader.MoveToNextChild(StringTable2.Lookup(-2076794574)))
		{
			if (reader.GetElementName() == StringTable2.Lookup(-2076794579))
			{
				ReadListEntry(model);
			}
			else
			{
				ReaderBase.SkipElement(reader);
			}
		}
	}

	private void ReadListEntry(DocumentModel model)
	{
		string key = reader.GetAttribute(StringTable2.Lookup(-2076792446), string.Empty);
		// An entry without a key warns, flushes the warning and is not added.
		if (!CheckNotEmpty(key, true))
		{
			return;
		}
		FontFormat entry = new FontFormat(key);
		while (reader.MoveToNextChild(StringTable2.Lookup(-2076794579)))
		{
			if (reader.GetElementName() == StringTable2.Lookup(-2076769932))
			{
				ReadPoint(entry);
			}
			else
			{
				ReaderBase.SkipElement(reader);
			}
		}
		// Entries whose point child was missing or incomplete have no fill info and are dropped
		// with a warning.
		if (entry.GetFillInfo() == null)
		{
			WarningReporter2.Warn(reader.GetWarningCallback(), WarningType.UnexpectedContent, WarningSource.DrawingML, StringTable2.Lookup(-2076794533));
		}
		else
		{
			model.GetEntries().Add(entry);
		}
	}

	private void ReadPoint(FontFormat entry)
	{
		string first = string.Empty;
		string second = string.Empty;
		while (reader.ReadNextElement())
		{
			string elementName = reader.GetElementName();
			if (elementName == StringTable2.Lookup(-2076896511))
			{
				first = reader.ReadText();
			}
			else if (elementName == StringTable2.Lookup(-2076887426))
			{
				second = reader.ReadText();
			}
		}
		// If either value is empty the entry gets no fill info, and ReadListEntry then drops it.
		if (CheckNotEmpty(first, false) && CheckNotEmpty(second, false))
		{
			entry.SetFillInfo(new Matrix2(first, second));
		}
	}

	private void ValidateEntries(DocumentModel model)
	{
		if (model.GetEntries().Count == 0)
		{
			return;
		}
		// Collects the surviving entries in their original order and replaces the model's list
		// with them.
		List<FontFormat> list = new List<FontFormat>();
		foreach (FontFormat item in model.GetEntries())
		{
			string key = item.GetFontInfo().GetValue();
			Matrix2 fill = item.GetFillInfo();
			string first = fill.GetFirst().GetExpression();
			string second = fill.GetSecond().GetExpression();
			double firstValue = NumberFormatter3.ParseDouble(first);
			double secondValue = NumberFormatter3.ParseDouble(second);
			double keyValue = NumberFormatter3.ParseDouble(key);
			// The key and both point expressions must each parse as a number or name a guide or
			// adjust value read by this converter. Example: first "10" parses, but second "w"
			// gives NaN, so the entry is dropped unless w was read as a guide.
			if ((double.IsNaN(firstValue) && !guideNames.Contains(first)) || (double.IsNaN(secondValue) && !guideNames.Contains(second)) || (double.IsNaN(keyValue) && !guideNames.Contains(key)))
			{
				WarningReporter2.Warn(reader.GetWarningCallback(), WarningType.UnexpectedContent, WarningSource.DrawingML, StringTable2.Lookup(-2076794533));
			}
			else
			{
				list.Add(item);
			}
		}
		model.SetEntries(list);
	}

	private bool CheckNotEmpty(string value, bool warn)
	{
		// Warns only when asked, so ReadPoint can test silently while ReadListEntry reports a
		// missing key.
		bool flag = StringHelper.IsValid(value);
		if (!flag && warn)
		{
			WarningReporter2.Warn(reader.GetWarningCallback(), WarningType.UnexpectedContent, WarningSource.DrawingML, StringTable2.Lookup(-2076794533));
			reader.FlushWarning();
		}
		return flag;
	}

	private RectangleSpec ReadRectangle()
	{
		string first = string.Empty;
		string second = string.Empty;
		string third = string.Empty;
		string fourth = string.Empty;
		while (reader.ReadNextElement())
		{
			string elementName = reader.GetElementName();
			if (elementName == StringTable2.Lookup(-2076887522))
			{
				first = reader.ReadText();
				NoteMeasure(first);
			}
			else if (elementName == StringTable2.Lookup(-2076887458))
			{
				second = reader.ReadText();
				NoteMeasure(second);
			}
			else if (elementName == StringTable2.Lookup(-2076887506))
			{
				third = reader.ReadText();
				NoteMeasure(third);
			}
			else if (elementName == StringTable2.Lookup(-2076873746))
			{
				fourth = reader.ReadText();
				NoteMeasure(fourth);
			}
		}
		while (reader.MoveToNextChild(StringTable2.Lookup(-2076717074)))
		{
			ReaderBase.SkipElement(reader);
		}
		return new RectangleSpec(first, second, third, fourth);
	}

	private void NoteMeasure(string value)
	{
		// parseState is null for fragments; otherwise one decimal value in the rectangle is enough
		// to mark it.
		if (parseState != null && ReaderBase2.IsDecimalNumber(value))
		{
			parseState.MarkDecimalFound();
		}
	}

	private void ReadAdjustValues(DocumentModel model, bool strict)
	{
		while (reader.MoveToNextChild(StringTable2.Lookup(-2076794614)))
		{
			if (reader.GetElementName() == StringTable2.Lookup(-2076794516))
			{
				// Adjust values use the same child element name as guides but are stored through
				// AddAdjustValue.
				ReadGuide(false, model.GetGuides(), strict, reader, guideNames);
			}
			else
			{
				ReaderBase.SkipElement(reader);
			}
		}
	}

	private static void ReadGuide(bool isGuide, GuideList guides, bool strict, ReaderBase2 reader, UniqueSet<string> names)
	{
		string name = reader.GetAttribute(StringTable2.Lookup(-2076914704), string.Empty);
		string formula = reader.GetAttribute(StringTable2.Lookup(-2076794469), string.Empty);
		// Items lacking either a name or a formula are ignored silently, and their names are not
		// recorded.
		if (!(formula == string.Empty) && !(name == string.Empty))
		{
			if (isGuide)
			{
				guides.AddGuide(name, formula, strict);
			}
			else
			{
				guides.AddAdjustValue(name, formula, strict);
			}
			// The internal overloads pass null, so names read through them are not recorded.
			if (names != null)
			{
				names.Add(name);
			}
		}
	}

	internal static void ReadGuide(bool isGuide, GuideList guides, bool strict, ReaderBase2 reader)
	{
		ReadGuide(isGuide, guides, strict, reader, null);
	}

	internal static void ReadGuideList(GuideList guides, bool strict, ReaderBase2 reader)
	{
		ReadGuideList(guides, strict, reader, null);
	}

	private static void ReadGuideList(GuideList guides, bool strict, ReaderBase2 reader, UniqueSet<string> names)
	{
		while (reader.MoveToNextChild(StringTable2.Lookup(-2076794594)))
		{
			if (reader.GetElementName() == StringTable2.Lookup(-2076794516))
			{
				ReadGuide(true, guides, strict, reader, names);
			}
			else
			{
				ReaderBase.SkipElement(reader);
			}
		}
	}

	private void ReadPathList(DocumentModel model)
	{
		while (reader.MoveToNextChild(StringTable2.Lookup(-2076791060)))
		{
			if (reader.GetElementName() == StringTable2.Lookup(-2076937315))
			{
				// Each path child is parsed by ContentParser with the same parse state and added
				// in document order.
				ContourItem path = ContentParser.Parse(reader, parseState);
				model.AddPath(path);
			}
			else
			{
				ReaderBase.SkipElement(reader);
			}
		}
	}

	private void ReadExtras(DocumentModel model)
	{
		while (reader.MoveToNextChild(StringTable2.Lookup(-2076794618)))
		{
			string elementName = reader.GetElementName();
			if (elementName == StringTable2.Lookup(-2076794480))
			{
				StringMatchSelector selector = new StringMatchSelector();
				// Both attributes default to empty strings when absent.
				selector.PrimaryName = reader.GetAttribute(StringTable2.Lookup(-2076794433), string.Empty);
				selector.SecondaryName = reader.GetAttribute(StringTable2.Lookup(-2076794456), string.Empty);
				model.GetSelectors().Add(selector);
			}
			else if (elementName == StringTable2.Lookup(-2076794494))
			{
				DualNameMatcher matcher = new DualNameMatcher();
				matcher.SetPrimaryName(reader.GetAttribute(StringTable2.Lookup(-2076794405), string.Empty));
				matcher.SetSecondaryName(reader.GetAttribute(StringTable2.Lookup(-2076794410), string.Empty));
				model.GetSelectors().Add(matcher);
			}
			else
			{
				ReaderBase.SkipElement(reader);
			}
		}
	}
}
