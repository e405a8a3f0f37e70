/*
 * Maps list records onto document lists. ApplyListFormat picks a numbering or bullet list from the
 * record's list kind. The two getters build a multilevel document list from the element-list
 * tables the first time an id is seen, then cache it per id, so records sharing an id share one
 * list. Each level gets a style, format and start value, and ApplyLevelFormat sets its alignment
 * and its font, which comes from the shared WordStyleConverter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed class ListConverter
{
	internal ListConverter(Document document, ElementLists elementLists, WordStyleConverter styleConverter)
	{
		this.document = document;
		this.elementLists = elementLists;
		this.styleConverter = styleConverter;
	}

	/// <summary>
	/// Kind 1 uses the caller's defaultListId instead of the record's own id, kind 2 the record's
	/// numbering id and kind 3 its bullet id; any other kind leaves list null. With no list,
	/// numbering is stripped only when removeIfMissing is set, otherwise listFormat is left
	/// untouched.
	/// </summary>
	internal void ApplyListFormat(ListFormat listFormat, FrameRecord2 record, int defaultListId, bool removeIfMissing)
	{
		ZenbeMex.Lists.List list = null;
		if (record.GetListKind() != 1)
		{
			if (record.GetListKind() != 2)
			{
				if (record.GetListKind() == 3)
				{
					list = this.GetBulletList(record.listId);
				}
			}
			else
			{
				list = this.GetNumberingList(record.listId);
			}
		}
		else
		{
			list = this.GetNumberingList(defaultListId);
		}
		if (list != null)
		{
			listFormat.List = list;
			listFormat.ListLevelNumber = record.GetLevel();
			return;
		}
		if (removeIfMissing)
		{
			listFormat.RemoveNumbers();
		}
	}

	private ZenbeMex.Lists.List GetNumberingList(int listId)
	{
		ZenbeMex.Lists.List list;
		// Misses are cached too: when GetXmdEntry returns null, null is stored under the id, so
		// later calls return null without querying the tables again.
		if (this.numberingLists.TryGetValue(listId, out list))
		{
			return list;
		}
		ItemList3 entry = this.elementLists.GetXmdEntry(listId);
		if (entry != null)
		{
			list = this.document.Lists.AddList(ListTemplateKind.MultiLevel);
			for (int i = 0; i < entry.levels.Count; i++)
			{
				// Entry levels beyond what the new template holds are dropped.
				if (i >= list.ListLevels.Count)
				{
					break;
				}
				ContextInfo info = entry.levels[i];
				ListLevel listLevel = list.ListLevels[i];
				// The high bits of the level's state choose the number style, and ApplyLevelFormat
				// reads its low bits for alignment.
				listLevel.NumberStyle = ListConverter.GetNumberStyle(info.state.GetHighBits());
				listLevel.NumberFormat = ListConverter.ConvertNumberFormat(info.name);
				listLevel.StartAt = info.level;
				this.ApplyLevelFormat(listLevel, info.state, false);
			}
		}
		this.numberingLists[listId] = list;
		return list;
	}

	private ZenbeMex.Lists.List GetBulletList(int listId)
	{
		ZenbeMex.Lists.List list;
		if (this.bulletLists.TryGetValue(listId, out list))
		{
			return list;
		}
		DelimiterHolder entry = this.elementLists.GetHndEntry(listId);
		if (entry != null)
		{
			list = this.document.Lists.AddList(ListTemplateKind.MultiLevel);
			// The range 61440 to 61695 is U+F000 to U+F0FF; bullets in it get a fixed font name in
			// ApplyLevelFormat rather than the entry's font.
			bool isSymbol = entry.bulletChar >= 61440 && entry.bulletChar <= 61695;
			// Every level of a bullet list gets the same character, format and a start of 1.
			foreach (ListLevel listLevel in list.ListLevels)
			{
				listLevel.NumberStyle = NumberStyle.Bullet;
				listLevel.NumberFormat = entry.bulletChar.ToString();
				listLevel.StartAt = 1;
				this.ApplyLevelFormat(listLevel, entry.format, isSymbol);
			}
		}
		this.bulletLists[listId] = list;
		return list;
	}

	private void ApplyLevelFormat(ListLevel level, BorderInfo info, bool isSymbol)
	{
		// Low bits 1 give center, 2 give right, and any other value gives left.
		level.Alignment = ((info.GetLowBits() == 1) ? ListLevelAlignment.Center : ((info.GetLowBits() == 2) ? ListLevelAlignment.Right : ListLevelAlignment.Left));
		level.TrailingCharacter = ListTrailingCharacter.Space;
		level.NumberPosition = 0.0;
		level.TextPosition = 0.0;
		if (isSymbol)
		{
			level.Font.Name = StringTable2.Lookup(-2076913315);
			return;
		}
		// A negative lastIndex means no font entry, so the level font keeps its template values.
		FontDescriptor3 font = (info.lastIndex >= 0) ? this.elementLists.GetFontEntry(info.lastIndex) : null;
		if (font != null)
		{
			this.styleConverter.ApplyCharacterFormat(level.Font, font, false, false);
		}
	}

	/// <summary>
	/// Turns each "^" plus a digit 1 to 9 into the character whose code is that digit minus one.
	/// For example, "^1.^2" becomes the characters 0, '.', 1 ('1' is code 49, and 49 - 49 = 0). A
	/// "^" followed by 0, by a non-digit or by nothing is copied as it is, and input that fails
	/// IsValid gives an empty string.
	/// </summary>
	private static string ConvertNumberFormat(string format)
	{
		if (!StringHelper.IsValid(format))
		{
			return string.Empty;
		}
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < format.Length; i++)
		{
			char c = format[i];
			if (c == '^' && i + 1 < format.Length && format[i + 1] >= '1' && format[i + 1] <= '9')
			{
				stringBuilder.Append((char)((ushort)format[i + 1] - 49));
				i++;
			}
			else
			{
				stringBuilder.Append(c);
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Paired codes share a style; 0, negatives and any code above 14 fall back to Arabic.
	/// </summary>
	private static NumberStyle GetNumberStyle(int kind)
	{
		switch (kind)
		{
		case 1:
			return NumberStyle.NumberInCircle;
		case 2:
			return NumberStyle.UppercaseRoman;
		case 3:
			return NumberStyle.LowercaseRoman;
		case 4:
		case 6:
			return NumberStyle.UppercaseLetter;
		case 5:
		case 7:
			return NumberStyle.LowercaseLetter;
		case 8:
		case 9:
			return NumberStyle.Ganada;
		case 10:
		case 11:
			return NumberStyle.Chosung;
		case 12:
			return NumberStyle.HanjaRead;
		case 13:
		case 14:
			return NumberStyle.Kanji;
		}
		return NumberStyle.Arabic;
	}

	private readonly Document document;

	private readonly ElementLists elementLists;

	private readonly WordStyleConverter styleConverter;

	private readonly Dictionary<int, ZenbeMex.Lists.List> numberingLists = new Dictionary<int, ZenbeMex.Lists.List>();

	private readonly Dictionary<int, ZenbeMex.Lists.List> bulletLists = new Dictionary<int, ZenbeMex.Lists.List>();
}
