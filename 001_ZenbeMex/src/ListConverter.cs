/*
 * Turns list and bullet definitions read through a Settings2 reader into document lists and
 * assigns them to ListFormat targets. ApplyListFormat picks the source from the flags' kind.
 * GetListById or GetBulletList creates a multilevel list on first request and caches it by id.
 * ApplyLevelFormatting then sets the alignment, positions and font of each level.
 */
using System.Collections.Generic;

internal sealed class ListConverter
{
	private readonly ZenbeMex.Document document;

	private readonly Settings2 listFontTableReader;

	private readonly agw listFormatter;

	/// <summary>
	/// Lists are built per id, and null results are stored too, so an id the reader lacks is looked
	/// up only once; the bullet cache below works the same way.
	/// </summary>
	private readonly System.Collections.Generic.Dictionary<int, ZenbeMex.Lists.List> listsById = new System.Collections.Generic.Dictionary<int, ZenbeMex.Lists.List>();

	private readonly System.Collections.Generic.Dictionary<int, ZenbeMex.Lists.List> bulletLists = new System.Collections.Generic.Dictionary<int, ZenbeMex.Lists.List>();

	internal ListConverter(ZenbeMex.Document document, Settings2 listFontTableReader, agw listFormatter)
	{
		this.document = document;
		this.listFontTableReader = listFontTableReader;
		this.listFormatter = listFormatter;
	}

	internal void ApplyListFormat(ZenbeMex.Lists.ListFormat target, DocumentFlags listInfo, int listIdTableEntry, bool removeIfNotFound)
	{
		ZenbeMex.Lists.List list = null;
		// Kind 1 uses the caller's table entry as the list id, kind 2 uses cubo as the list id,
		// and kind 3 uses cubo as a bullet id. Any other kind finds no list.
		switch (listInfo.GetKind())
		{
		case 1:
			list = GetListById(listIdTableEntry);
			break;
		case 2:
			list = GetListById(listInfo.cubo);
			break;
		case 3:
			list = GetBulletList(listInfo.cubo);
			break;
		}
		// A found list also sets the level from GetMode(). Otherwise numbering is removed only
		// when removeIfNotFound is true, and the target is left as is.
		if (list != null)
		{
			target.List = list;
			target.ListLevelNumber = listInfo.GetMode();
		}
		else if (removeIfNotFound)
		{
			target.RemoveNumbers();
		}
	}

	private ZenbeMex.Lists.List GetListById(int listId)
	{
		if (listsById.TryGetValue(listId, out var value))
		{
			return value;
		}
		rys vendorList = listFontTableReader.bitp(listId);
		if (vendorList != null)
		{
			value = document.Lists.fgkh(ListKind.MultiLevel);
			// Copies as many levels as both sides have. For example, 3 read levels into a 9-level
			// list set levels 0–2 and leave the rest untouched.
			for (int i = 0; i < vendorList.dvre.Count && i < value.ListLevels.Count; i++)
			{
				vnx levelInfo = vendorList.dvre[i];
				ZenbeMex.Lists.ListLevel listLevel = value.ListLevels[i];
				listLevel.NumberStyle = ToNumberStyle(levelInfo.eoxn.bjfh());
				listLevel.NumberFormat = ConvertNumberFormat(levelInfo.eoxo);
				listLevel.StartAt = levelInfo.eoxp;
				ApplyLevelFormatting(listLevel, levelInfo.eoxn, noFallbackList: false);
			}
		}
		listsById[listId] = value;
		return value;
	}

	private ZenbeMex.Lists.List GetBulletList(int bulletId)
	{
		if (bulletLists.TryGetValue(bulletId, out var value))
		{
			return value;
		}
		CharacterHolder bullet = listFontTableReader.bitq(bulletId);
		if (bullet != null)
		{
			value = document.Lists.fgkh(ListKind.MultiLevel);
			// Characters U+F000 to U+F0FF get a fixed font name instead of the reader's font.
			bool noFallbackList = bullet.character >= 61440 && bullet.character <= 61695;
			// Every level shows the same bullet character and starts at 1.
			foreach (ZenbeMex.Lists.ListLevel listLevel in value.ListLevels)
			{
				listLevel.NumberStyle = ZenbeMex.NumberStyle.Bullet;
				listLevel.NumberFormat = bullet.character.ToString();
				listLevel.StartAt = 1;
				ApplyLevelFormatting(listLevel, bullet.runProperties, noFallbackList);
			}
		}
		bulletLists[bulletId] = value;
		return value;
	}

	private void ApplyLevelFormatting(ZenbeMex.Lists.ListLevel listLevel, RunProperties vendorListLevel, bool noFallbackList)
	{
		// bjfg 1 means center, 2 means right and anything else means left; positions are zeroed
		// and a space follows the number.
		listLevel.Alignment = (vendorListLevel.bjfg() == 1) ? ZenbeMex.Lists.ListLevelAlignment.Center : ((vendorListLevel.bjfg() == 2) ? ZenbeMex.Lists.ListLevelAlignment.Right : ZenbeMex.Lists.ListLevelAlignment.Left);
		listLevel.TrailingCharacter = ZenbeMex.Lists.ListTrailingCharacter.Space;
		listLevel.NumberPosition = 0.0;
		listLevel.TextPosition = 0.0;
		if (noFallbackList)
		{
			listLevel.Font.Name = StringTable.cgza(1247146768);
			return;
		}
		// A negative bjff means no font entry, which leaves the level font unchanged.
		pti fontInfo = ((vendorListLevel.bjff >= 0) ? listFontTableReader.bitk(vendorListLevel.bjff) : null);
		if (fontInfo != null)
		{
			listFormatter.acln(listLevel.Font, fontInfo, false, false);
		}
	}

	private static string ConvertNumberFormat(string numberFormat)
	{
		// Returns empty when StringHelper.dwlf reports false.
		if (!StringHelper.dwlf(numberFormat))
		{
			return string.Empty;
		}
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		for (int i = 0; i < numberFormat.Length; i++)
		{
			char c = numberFormat[i];
			// A caret followed by 1–9 becomes the character with code one lower, so "^1.^2" turns
			// into U+0000, '.', U+0001. A caret before anything else is kept as is.
			if (c == '^' && i + 1 < numberFormat.Length && numberFormat[i + 1] >= '1' && numberFormat[i + 1] <= '9')
			{
				stringBuilder.Append((char)(numberFormat[i + 1] - 49));
				i++;
			}
			else
			{
				stringBuilder.Append(c);
			}
		}
		return stringBuilder.ToString();
	}

	private static ZenbeMex.NumberStyle ToNumberStyle(int numberKind)
	{
		// Unlisted kinds, including 0, map to Arabic, and pairs such as 4 and 6 share a style.
		switch (numberKind)
		{
		case 1:
			return ZenbeMex.NumberStyle.NumberInCircle;
		case 2:
			return ZenbeMex.NumberStyle.UppercaseRoman;
		case 3:
			return ZenbeMex.NumberStyle.LowercaseRoman;
		case 4:
		case 6:
			return ZenbeMex.NumberStyle.UppercaseLetter;
		case 5:
		case 7:
			return ZenbeMex.NumberStyle.LowercaseLetter;
		case 8:
		case 9:
			return ZenbeMex.NumberStyle.Ganada;
		case 10:
		case 11:
			return ZenbeMex.NumberStyle.Chosung;
		case 12:
			return ZenbeMex.NumberStyle.HanjaRead;
		case 13:
		case 14:
			return ZenbeMex.NumberStyle.Kanji;
		default:
			return ZenbeMex.NumberStyle.Arabic;
		}
	}
}
