/*
 * Imports a list definition from the current reader element into a new multi-level document list
 * and registers it. CreateList runs its passes in a fixed order: list attributes, then each level
 * child, then per-level formatting looked up by the level names that the level pass recorded.
 * ApplyLevelFormatting must therefore follow ReadLevels. Every pass reads from the shared reader
 * in the document context and writes into one ListContext2, whose current list holds the levels.
 */
using System;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class ListNumberingImporter
{
	internal static LabelValuePair CreateList(DocumentContext9 context, string elementName, bool isDefault)
	{
		ListContext2 listContext = new ListContext2();
		listContext.SetCurrentList(context.GetDocument().Lists.AddList(ListTemplateKind.MultiLevel));
		ReadListAttributes(context, elementName, listContext);
		ReadLevels(context, elementName, listContext);
		ApplyLevelFormatting(context, listContext);
		// Registration comes last, so the registry sees the fully read levels and formatting.
		context.GetListRegistry().Register(listContext, context.GetScope(), isDefault);
		return listContext;
	}

	private static void ApplyLevelFormatting(DocumentContext9 context, ListContext2 listContext)
	{
		// For each of the nine levels, the recorded level name is looked up in the current scope.
		// Only a TextBoxSettings hit with at least one layout entry is copied into that level's
		// font attributes.
		for (int i = 0; i < 9; i++)
		{
			if (context.GetListRegistry().Find(listContext.GetLevelNames()[i], null, context.GetScope()) is TextBoxSettings settings)
			{
				FontProperties fontProperties = settings.GetLayout();
				if (fontProperties != null && fontProperties.Count() > 0)
				{
					fontProperties.CopyEntriesTo((PropertyMap)listContext.GetCurrentList().ListLevels[i].GetFontAttributes());
				}
			}
		}
	}

	private static void ReadListAttributes(DocumentContext9 context, string elementName, ListContext2 listContext)
	{
		PathDataStream reader = context.GetReader();
		reader.MoveToElement();
		// Attributes that ReadCommonAttribute handles are consumed there. Of the rest, only one
		// name raises a major formatting-loss warning naming the element; the others are dropped
		// silently.
		while (reader.HasAttributes())
		{
			if (!DocumentContext9.ReadCommonAttribute(reader, listContext) && reader.GetLocalName() == StringTable2.Lookup(-2076301953))
			{
				context.Warn(WarningType.MajorFormattingLoss, false, string.Format(StringTable2.Lookup(-2076295943), elementName));
			}
		}
		// A fallback label is set only when no valid label was read and the element is of one
		// particular kind.
		if (!StringHelper.IsValid(listContext.GetLabel()) && elementName == StringTable2.Lookup(-2076301925))
		{
			listContext.SetLabel(StringTable2.Lookup(-2077228414));
		}
	}

	private static void ReadLevels(DocumentContext9 context, string elementName, ListContext2 listContext)
	{
		PathDataStream reader = context.GetReader();
		reader.MoveToElement();
		int levelCount = 0;
		// Level 0 starts at 1 even if no level element sets a start value.
		listContext.GetCurrentList().ListLevels[0].StartAt = 1;
		while (reader.ReadUntilElement(elementName))
		{
			if (IsLevelElement(reader.GetLocalName()))
			{
				ReadLevel(context, listContext);
				levelCount++;
			}
			else
			{
				reader.SkipToEnd();
			}
		}
		// Exactly one level read switches the definition to single-level; zero or several levels
		// leave it multi-level.
		if (levelCount == 1)
		{
			listContext.GetCurrentList().GetListDefinition().SetTemplateKind(ListTemplateKind.SingleLevel);
		}
	}

	private static bool IsLevelElement(string name)
	{
		// True for the four element names that ReadLevel dispatches on.
		if (name != StringTable2.Lookup(-2076301937) && name != StringTable2.Lookup(-2076301899) && name != StringTable2.Lookup(-2076301865))
		{
			return name == StringTable2.Lookup(-2076301839);
		}
		return true;
	}

	private static void ReadLevel(DocumentContext9 context, ListContext2 listContext)
	{
		PathDataStream reader = context.GetReader();
		// The level attribute is 1-based, so a value of 3 gives index 2. An out-of-range index
		// means nothing is read into any level.
		int levelIndex = NumberFormatter3.ParseInt(reader.GetAttribute(StringTable2.Lookup(-2076358220), StringTable2.Lookup(-2076898735))) - 1;
		reader.MoveToElement();
		if (ZenbeMex.Lists.ListLevel.IsValidLevelIndex(levelIndex))
		{
			ZenbeMex.Lists.ListLevel listLevel = listContext.GetCurrentList().ListLevels[levelIndex];
			string name = reader.GetLocalName();
			// The first two names share number-attribute parsing and the third uses bullet
			// parsing. All three then read their children through ReadLevelContent, while picture
			// bullets read their own children.
			if (name == StringTable2.Lookup(-2076301937))
			{
				ReadNumberAttributes(context, listContext, listLevel, StringTable2.Lookup(-2076301937));
				ReadLevelContent(context, listContext, listLevel, StringTable2.Lookup(-2076301937));
			}
			else if (name == StringTable2.Lookup(-2076301899))
			{
				ReadNumberAttributes(context, listContext, listLevel, StringTable2.Lookup(-2076301899));
				ReadLevelContent(context, listContext, listLevel, StringTable2.Lookup(-2076301899));
			}
			else if (name == StringTable2.Lookup(-2076301865))
			{
				ReadBulletAttributes(context, listContext, listLevel);
				ReadLevelContent(context, listContext, listLevel, StringTable2.Lookup(-2076301865));
			}
			else if (name == StringTable2.Lookup(-2076301839))
			{
				ReadPictureBullet(context, listLevel, listContext);
			}
			else
			{
				throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076302308), reader.GetLocalName()));
			}
			// Entries from the list context's layout, if any, are copied into the level after its
			// own content has been read.
			if (listContext.GetLayout() != null)
			{
				listContext.GetLayout().CopyEntriesTo((PropertyMap)listLevel.GetFontAttributes());
			}
		}
	}

	private static void ReadLevelContent(DocumentContext9 context, ListContext2 listContext, ZenbeMex.Lists.ListLevel level, string elementName)
	{
		PathDataStream reader = context.GetReader();
		// A number child goes to ListNumReader, and formatting is merged into the level's font
		// attributes only when it is non-empty. Any other child is skipped whole so the reader
		// stays aligned.
		while (reader.ReadUntilElement(elementName))
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076302844))
			{
				ListNumReader.Read(context, level, listContext);
			}
			else if (name == StringTable2.Lookup(-2076310438))
			{
				FontProperties fontProperties = FormattingReader.ReadFormatting(context, listContext);
				if (fontProperties.Count() > 0)
				{
					fontProperties.CopyEntriesTo((PropertyMap)level.GetFontAttributes());
				}
			}
			else
			{
				reader.SkipToEnd();
			}
		}
	}

	private static void ReadNumberAttributes(DocumentContext9 context, ListContext2 listContext, ZenbeMex.Lists.ListLevel level, string elementName)
	{
		PathDataStream reader = context.GetReader();
		// Defaults for absent attributes: no number style, empty prefix and suffix, one level
		// shown and a start value of 1.
		level.NumberStyle = NumberStyle.None;
		string suffix = string.Empty;
		string prefix = string.Empty;
		int levelCount = 1;
		int startAt = 1;
		while (reader.HasAttributes())
		{
			string text = reader.GetValue();
			string name = reader.GetLocalName();
			// ReadLevel has already consumed the level index attribute, so it is passed over here.
			if (name == StringTable2.Lookup(-2076358220))
			{
				continue;
			}
			if (name == StringTable2.Lookup(-2076296175))
			{
				level.NumberStyle = NumberStyleNames.ParseStyleName(text);
			}
			else if (name == StringTable2.Lookup(-2076302252))
			{
				levelCount = reader.ValueInt();
			}
			else if (name == StringTable2.Lookup(-2076304612))
			{
				// The level name is stored by level index so ApplyLevelFormatting can find
				// matching settings later.
				listContext.GetLevelNames()[level.GetLevelIndex()] = FormatHelper3.UnescapeXmlName(text);
			}
			else if (name == StringTable2.Lookup(-2076302071))
			{
				startAt = reader.ValueInt();
			}
			else if (name == StringTable2.Lookup(-2076302282))
			{
				suffix = text;
			}
			else if (name == StringTable2.Lookup(-2076302299))
			{
				prefix = text;
			}
			else if (name == StringTable2.Lookup(-2076296192))
			{
				context.Warn(WarningType.MajorFormattingLoss, false, elementName);
			}
			else
			{
				context.WarnUnknownAttribute(elementName, reader.GetLocalName());
			}
		}
		level.StartAt = startAt;
		// The format is built only after all attributes are read, because prefix, suffix and level
		// count may arrive in any order.
		level.NumberFormat = BuildNumberFormat(prefix, suffix, level.GetLevelIndex(), levelCount, context);
	}

	private static void ReadBulletAttributes(DocumentContext9 context, ListContext2 listContext, ZenbeMex.Lists.ListLevel level)
	{
		PathDataStream reader = context.GetReader();
		// A bullet level keeps an empty format string when no text attribute is present. The three
		// listed formatting attributes only raise a warning.
		level.NumberStyle = NumberStyle.Bullet;
		string text = string.Empty;
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076358220))
			{
				continue;
			}
			if (name == StringTable2.Lookup(-2076304612))
			{
				listContext.GetLevelNames()[level.GetLevelIndex()] = FormatHelper3.UnescapeXmlName(reader.GetValue());
			}
			else if (name == StringTable2.Lookup(-2076302209))
			{
				text = reader.GetValue();
			}
			else if (name == StringTable2.Lookup(-2076302299) || name == StringTable2.Lookup(-2076302282) || name == StringTable2.Lookup(-2076302227))
			{
				context.Warn(WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076302198));
			}
			else
			{
				context.WarnUnknownAttribute(StringTable2.Lookup(-2076301865), reader.GetLocalName());
			}
		}
		level.NumberFormat = text;
	}

	private static void ReadPictureBullet(DocumentContext9 context, ZenbeMex.Lists.ListLevel level, ListContext2 listContext)
	{
		PathDataStream reader = context.GetReader();
		// The marker is an inline image shape read from the element and added to the document's
		// picture bullets. The level keeps the returned id and a one-character format.
		level.NumberStyle = NumberStyle.Bullet;
		ZenbeMex.Drawing.Shape shape = new ZenbeMex.Drawing.Shape(context.GetDocument(), ShapeType.Image);
		shape.SetShapeAttribute(4097, WrapType.Inline);
		PictureReader.ReadShape(context, shape, StringTable2.Lookup(-2076301839));
		level.NumberFormat = new string('\uF0B7', 1);
		level.SetPictureBulletId(context.GetDocument().Lists.AddPictureBullet(shape));
		// After the shape is read, the remaining children are scanned: number children go to
		// ListNumReader and one child kind warns of major formatting loss.
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076301839)))
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076302844))
			{
				ListNumReader.Read(context, level, listContext);
			}
			else if (name == StringTable2.Lookup(-2076306598))
			{
				context.Warn(WarningType.MajorFormattingLoss, true, StringTable2.Lookup(-2076302161));
			}
			else
			{
				reader.SkipToEnd();
			}
		}
	}

	private static string BuildNumberFormat(string prefix, string suffix, int levelIndex, int levelCount, DocumentContext9 context)
	{
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(prefix);
		// Writes the prefix, then one character per shown level whose code is that level's index,
		// joined by a separator, then the suffix. For levelIndex 2 and levelCount 2, i runs from 1
		// to 2, giving prefix, char 1, separator, char 2, suffix. A levelCount of 0 or less shows
		// no levels.
		for (int i = Math.Max(0, levelIndex + 1 - levelCount); i <= levelIndex; i++)
		{
			stringBuilder.Append(((char)i).ToString());
			if (i != levelIndex)
			{
				stringBuilder.Append(StringTable2.Lookup(-2076844885));
			}
		}
		stringBuilder.Append(suffix);
		// Results longer than 31 characters are cut to 31, with a minor formatting-loss warning.
		if (stringBuilder.Length > 31)
		{
			context.Warn(WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076302131));
			stringBuilder.Remove(31, stringBuilder.Length - 31);
		}
		return stringBuilder.ToString();
	}
}
