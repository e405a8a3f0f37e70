/*
 * Reads list definitions, list overrides and list names from a binary stream into the list
 * collection. Read stores the header and reader in fields that every private reader uses, then
 * runs three passes in a fixed order: definitions, then overrides, then names. In each table, all
 * fixed-size headers come first, and the variable-length records follow in the same order, so each
 * header loop must finish before its records are read. A failing record is reset or cleared rather
 * than aborting the load, and a warning is reported. RemoveEmptyLists then drops lists and
 * definitions whose id is -1.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using ZenbeMex;
using ZenbeMex.Lists;

/// <summary>
/// Handles lists reading from doc.
/// </summary>
internal sealed class ListTableReader
{
	/// <summary>
	/// The paragraph and character property readers are built once here and reused for every level
	/// record.
	/// </summary>
	internal ListTableReader(LoadContext context, ListCollection lists)
	{
		mLists = lists;
		mParagraphApplier = new ParagraphSprmApplier(context);
		mCharacterReader = new CharacterStyleReader(context);
		mWarningCallback = context.warningCallback;
		mContext = context;
	}

	/// <summary>
	/// Reads lists, list overrides and list names from the doc file.
	/// </summary>
	internal void Read(CompatHelper fib, BinaryReader reader)
	{
		// Both fields must be set before the three passes run; until Read is called they are null.
		mFib = fib;
		mReader = reader;

		// Definitions must exist before overrides, because each override header looks up its
		// definition. Names are paired with definitions by index afterwards.
		ReadLists();
		ReadListOverrides();
		ReadLfoData();
	}

	/// <summary>
	/// Removes lists and list definitions that are not bound.
	/// </summary>
	internal void RemoveEmptyLists()
	{
		// The index advances only when nothing is removed, since a removal shifts the next list
		// into the current slot.
		int listIndex = 0;
		while (listIndex < mLists.Count)
		{
			List list = mLists[listIndex];
			if (list.GetDefinitionId() == -1)
			{
				WarningReporter2.WarnUnexpectedContent(mWarningCallback, WarningSource.Doc, StringTable2.Lookup(-2076333205), new object[] { list.ListId });
				mLists.RemoveByListId(list.ListId);
				continue;
			}
			listIndex++;
		}

		// The second pass uses the same scheme over the definitions; the warning reports the
		// position, not the id, because the id is -1.
		listIndex = 0;
		while (listIndex < mLists.GetListDefinitions().Count)
		{
			if (mLists.GetListDefinitions()[listIndex].GetId() == -1)
			{
				WarningReporter2.WarnUnexpectedContent(mWarningCallback, WarningSource.Doc, StringTable2.Lookup(-2076333136), new object[] { listIndex });
				mLists.GetListDefinitions().RemoveAt(listIndex);
				continue;
			}
			listIndex++;
		}
	}

	/// <summary>
	/// Reads the list definitions from the doc file.
	/// </summary>
	private void ReadLists()
	{
		// A zero-length table leaves the collection and the stream position unchanged.
		if (mFib.FcLcb.ListTable.Length == 0)
			return;

		mReader.BaseStream.Position = mFib.FcLcb.ListTable.Offset;
		// The table is a 16-bit count followed by that many headers, then the level records of
		// each definition in header order.
		int count = mReader.ReadInt16();
		for (int i = 0; i < count; i++)
		{
			mLists.AddListDefinition(ReadListDescriptorHeader());
		}

		for (int i = 0; i < count; i++)
		{
			ListDefinition3 definition = mLists.GetListDefinition(i);
			ReadStyleLevelCharacteristics(definition);

			// At end of stream the loop stops, and later definitions get no level records read.
			if (mReader.BaseStream.Position >= mReader.BaseStream.Length)
				break;
		}
	}

	private ListDefinition3 ReadListDescriptorHeader()
	{
		int retListId = mReader.ReadInt32();
		int templateCode = mReader.ReadInt32();
		int[] styleIndices = new int[9];
		bool isEmpty = true;
		int j;
		for (j = 0; j < 9; j++)
		{
			styleIndices[j] = DocumentHelpers.MapLimitForward(mReader.ReadInt16());
			if (styleIndices[j] != 0)
				isEmpty = false;
		}
		// When all nine mapped indices are zero, every level gets 0x2FFF instead.
		if (isEmpty)
		{
			for (int i = 0; i < 9; i++)
			{
				styleIndices[i] = 0x2FFF;
			}
		}

		// Bit 0x01 wins over 0x10. For example, 0x12 gives HybridMultiLevel with the list-style
		// flag set, and 0x11 gives SingleLevel.
		int hybrid = mReader.ReadByte();
		mReader.ReadByte();

		ListTemplateKind definition;
		if ((hybrid & 0x01) != 0)
			definition = ListTemplateKind.SingleLevel;
		else if ((hybrid & 0x10) != 0)
			definition = ListTemplateKind.HybridMultiLevel;
		else
			definition = ListTemplateKind.MultiLevel;

		ListDefinition3 currentList = new ListDefinition3(mLists.Document, retListId, definition, templateCode);

		currentList.SetIsListStyleDefined((hybrid & 0x02) != 0);
		if (currentList.IsListStyleDefined())
			ParseState3.Register(mLists.Document.GetParseState(), CompatVersion.ListStyleDefinition);

		// Each level takes the style index at its position, which assumes there are at most nine
		// levels.
		for (int i = 0; i < currentList.GetLevels().Count; i++)
		{
			currentList.GetLevels().GetLevel(i).SetStyleIndex(styleIndices[i]);
		}

		return currentList;
	}

	private void ReadStyleLevelCharacteristics(ListDefinition3 definition)
	{
		foreach (ListLevel listLevel in definition.GetLevels())
		{
			// The failed level is reset and reported with the definition id. Reading goes on
			// because the stream already sits past the record, unless the length check moved it to
			// the end.
			if (!ReadListLevelData(listLevel))
			{
				ListLevelConfigurator.ResetLevel(listLevel, listLevel.GetLevelIndex());
				Warn(StringTable2.Lookup(-2076333061), definition.GetId());
			}

			if (mReader.BaseStream.Position >= mReader.BaseStream.Length)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Reads one fixed-layout level record, applies its paragraph and character property groups,
	/// then reads and checks the number text. It returns false on the first failed check and leaves
	/// the reset to the caller.
	/// </summary>
	private bool ReadListLevelData(ListLevel listLevel)
	{
		listLevel.SetStartAt(mReader.ReadInt32());

		listLevel.NumberStyle = (NumberStyle)mReader.ReadByte();
		// Bits 0-1 give the alignment, and 0x04 through 0x80 give single flags. For example, 0x0A
		// gives alignment 2 with no-restart set.
		int chpl = mReader.ReadByte();
		listLevel.Alignment = (ListLevelAlignment)(chpl & 0x03);
		listLevel.IsLegal = (chpl & 0x04) != 0;
		bool noRestart = (chpl & 0x08) != 0;
		listLevel.SetIndentSaved((chpl & 0x10) != 0);
		listLevel.SetConverted((chpl & 0x20) != 0);
		listLevel.SetUnusedFlag((chpl & 0x40) != 0);
		listLevel.IsTentative = (chpl & 0x80) != 0;

		// These nine bytes are 1-based offsets into the number text, one per level; a zero ends
		// the list.
		byte[] rgch = mReader.ReadBytes(9);

		listLevel.TrailingCharacter = (ListTrailingCharacter)mReader.ReadByte();

		listLevel.SetIndentSave(mReader.ReadInt32());

		listLevel.SetReserved(mReader.ReadInt32());

		// These are the byte sizes of the two property groups. The paragraph group comes first in
		// the stream, so it is read first below.
		int grpchpx = mReader.ReadByte();
		int grppapx = mReader.ReadByte();

		// The limit is stored plus one, so a stored 0 becomes -1. It is applied only when the
		// no-restart bit is set, but it is still checked below for levels above 0.
		int restartLimit = mReader.ReadByte() - 1;

		if (noRestart)
			listLevel.SetRestartLimit(restartLimit);

		mReader.ReadByte();

		OperandValue papx = new OperandValue(mReader, grppapx);
		mParagraphApplier.ApplyGrpprl(papx.GetBytes(), listLevel.GetParagraphFormat(), null);

		// For Word98 files whose format lacks property 1560, the format is marked adjusted and
		// 1560 is removed after the adjustment. Other files are only adjusted.
		if (!mContext.IsLoadOptionsEnabled())
		{
			if (mFib.FileVersion == CompatSettings.Word98 && !listLevel.GetParagraphFormat().Contains(1560))
			{
				listLevel.GetParagraphFormat().SetAdjusted(true);
				StyleSpacingAdjuster.AdjustStyle(listLevel.GetParagraphFormat());
				listLevel.GetParagraphFormat().Remove(1560);
			}
			else
			{
				StyleSpacingAdjuster.AdjustStyle(listLevel.GetParagraphFormat());
			}
		}

		OperandValue chpx = new OperandValue(mReader, grpchpx);
		mCharacterReader.Apply(chpx.GetBytes(), listLevel.GetFontAttributes(), (CacheState)null);

		// The count is in UTF-16 units. When the text would run past the stream, the reader seeks
		// to the end so the callers' end checks stop all further level reading.
		int cChars = mReader.ReadUInt16();
		if (!StreamUtil.CanRead(mReader, cChars * 2))
		{
			Warn(StringTable2.Lookup(-2076333567));
			ListLevelConfigurator.ResetLevel(listLevel, listLevel.GetLevelIndex());
			mReader.BaseStream.Position = mReader.BaseStream.Length;
			return false;
		}

		byte[] chars = mReader.ReadBytes(cChars * 2);
		string text = Encoding.Unicode.GetString(chars);

		// Bullet levels skip the placeholder check, and this failure returns without its own
		// warning.
		if (listLevel.NumberStyle != NumberStyle.Bullet && !IsValidPlaceholderDef(rgch, text, listLevel.GetLevelIndex()))
			return false;

		// Check length
		if (text.Length > 31)
		{
			Warn(StringTable2.Lookup(-2076333488));
			text = text.Substring(0, 31);
		}

		text = RemoveInvalidPlaceholders(text, rgch, listLevel.GetLevelIndex());

		listLevel.NumberFormat = text;
		// The checks run in order, and the first failure warns and returns false. Level 0 is
		// exempt from the restart-limit check.
		if (listLevel.NumberStyle != NumberStyle.Bullet && !ListLevel.IsValidNumberFormat(listLevel.NumberFormat, listLevel.GetLevelIndex()))
		{
			Warn(StringTable2.Lookup(-2076333567));
			return false;
		}

		if (!ListLevel.IsValidNumberStyle(listLevel.NumberStyle))
		{
			Warn(StringTable2.Lookup(-2076333415));
			return false;
		}
		if (!ListLevel.IsValidAlignment(listLevel.Alignment))
		{
			Warn(StringTable2.Lookup(-2076333399));
			return false;
		}
		if (!ListLevel.IsValidTrailingCharacter(listLevel.TrailingCharacter))
		{
			Warn(StringTable2.Lookup(-2076333314));
			return false;
		}
		if (listLevel.IsIndentSaved() && !ListLevel.IsValidIndent(listLevel.GetIndentSave()))
		{
			Warn(StringTable2.Lookup(-2076332800));
			return false;
		}
		if (listLevel.GetLevelIndex() > 0 && !ListLevel.IsValidRestartLimit(restartLimit))
		{
			Warn(StringTable2.Lookup(-2076332720));
			return false;
		}

		// This is reached only when every check passes.
		HandleOldStyleFormatting(listLevel);
		return true;
	}

	private static bool IsValidPlaceholderDef(byte[] rgch, string text, int placeholderScopeIndex)
	{
		for (int i = 0; i <= placeholderScopeIndex; i++)
		{
			int ph = rgch[i];
			if (ph == 0)
			{
				// Found terminator, no more placeholders.
				return true;
			}
			if (ph > text.Length)
			{
				return false;
			}
			if (text[ph - 1] > placeholderScopeIndex)
			{
				// The placeholder definitions only allow low level placeholders for high level formats.
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Removes those invalid placeholders inside the text.
	/// </summary>
	private static string RemoveInvalidPlaceholders(string text, byte[] levelPhOffsets, int placeholderScopeIndex)
	{
		StringBuilder returnStr = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			char curChar = text[i];
			if (curChar <= 8)
			{
				if (IsValidPlaceholder(levelPhOffsets, i, placeholderScopeIndex))
					returnStr.Append(curChar);
			}
			else if (curChar >= 32 && curChar != 65535)
			{
				returnStr.Append(curChar);
			}
		}

		return returnStr.ToString();
	}

	/// <summary>
	/// A zero offset gives -1 and so never matches a position.
	/// </summary>
	private static bool IsValidPlaceholder(byte[] levelPhOffsets, int phOffset, int placeholderScopeIndex)
	{
		for (int a = 0; a <= placeholderScopeIndex; a++)
		{
			if (levelPhOffsets[a] - 1 == phOffset)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Property 480 becomes the legacy bidi value only when 490 is present with the Active flag
	/// set. Both properties are removed in every case.
	/// </summary>
	private static void HandleOldStyleFormatting(ListLevel listLevel)
	{
		object oldLook = listLevel.GetFontAttributes()[490];
		object oldRtlLook = listLevel.GetFontAttributes()[480];

		if (oldLook != null && oldRtlLook != null && ((ItemState)oldLook & ItemState.Active) != 0)
			listLevel.SetLegacyBidiValue((int)oldRtlLook);

		listLevel.GetFontAttributes().Remove(490);
		listLevel.GetFontAttributes().Remove(480);
	}

	#region LFO and LFOData reading

	/// <summary>
	/// Reads the list overrides from the doc file.
	/// </summary>
	private void ReadListOverrides()
	{
		if (mFib.FcLcb.ListOverrideTable.Length == 0)
			return;

		mReader.BaseStream.Seek(mFib.FcLcb.ListOverrideTable.Offset, SeekOrigin.Begin);
		// The count is 32 bits, and list ids are 1-based by position, so a count of 3 gives ids 1,
		// 2 and 3.
		int count = mReader.ReadInt32();
		// Create List Overrides.
		for (int i = 0; i < count; i++)
		{
			int listId = i + 1;
			mLists.AddList(ReadListOverride(listId));
		}
		// Read List Override properties.
		bool isValid = true;
		// Once one list's records fail, isValid stays false, so that list and every later list
		// lose their level overrides.
		for (int listIndex = 0; listIndex < count; listIndex++)
		{
			if (isValid)
				isValid = ReadListOverride(mLists[listIndex]);

			if (!isValid)
				mLists[listIndex].GetLevelOverrides().Clear();
		}
	}

	private List ReadListOverride(int listId)
	{
		List list = new List(mLists.Document, listId);
		list.SetDefinitionId(mReader.ReadInt32());
		list.SetDefinitionId(list.GetDefinition().GetId());
		mReader.ReadInt32();
		mReader.ReadInt32();
		// The level count is capped at nine, so a stored 12 creates nine overrides.
		int levelCount = Math.Min((int)mReader.ReadByte(), 9);
		for (int i = 0; i < levelCount; i++)
		{
			list.GetLevelOverrides().Add(new LevelOverride());
		}
		// Reserved
		if (mReader.ReadByte() > 0)
			Warn(StringTable2.Lookup(-2076332697));

		// Reserved
		mReader.ReadByte();
		mReader.ReadByte();
		return list;
	}

	/// <summary>
	/// Skips a 32-bit value, then reads one record per level override. It fails when fewer than
	/// four bytes remain or when any level record fails.
	/// </summary>
	private bool ReadListOverride(List list)
	{
		if (!StreamUtil.CanRead(mReader, 4))
			return false;

		mReader.ReadInt32();

		foreach (LevelOverride listLevelOverride in list.GetLevelOverrides())
		{
			if (!ReadListLevelOverride(listLevelOverride))
				return false;
		}

		return true;
	}

	private bool ReadListLevelOverride(LevelOverride listLevelOverride)
	{
		if (!StreamUtil.CanRead(mReader, 4))
			return false;

		listLevelOverride.StartAt = mReader.ReadInt32();

		// The low nibble is the level index, 0x10 marks a start-at value and 0x20 marks
		// formatting. For example, 0x23 gives level 3 with formatting.
		int buffer = mReader.ReadByte();
		int ilvl = buffer & 0x0F;

		listLevelOverride.SetLevel(new ListLevel(mLists.Document, ilvl));

		listLevelOverride.HasStartAt = (0x10 & buffer) != 0;
		listLevelOverride.HasFormatting = (0x20 & buffer) != 0;
		listLevelOverride.Flags = mReader.ReadInt16();
		listLevelOverride.Reserved = mReader.ReadByte();

		// A full level record follows only when the formatting flag is set. If that record fails,
		// the level is reset and the method still returns true.
		if (listLevelOverride.HasFormatting && !ReadListLevelData(listLevelOverride.GetLevel()))
			ListLevelConfigurator.ResetLevel(listLevelOverride.GetLevel(), listLevelOverride.GetLevel().GetLevelIndex());

		return true;
	}

	private void ReadLfoData()
	{
		StringCollection names = new StringCollection();
		// Names pair with definitions by index, and extra entries on either side are ignored.
		StringTableIo.ReadNames(mReader, mFib.FcLcb.ListNames, names);

		int min = Math.Min(names.Count, mLists.GetListDefinitionCount());
		for (int i = 0; i < min; i++)
			mLists.GetListDefinition(i).SetName(names[i]);
	}

	/// <summary>
	/// Reports a warning about unexpected content.
	/// </summary>
	private void Warn(string message, params object[] args)
	{
		WarningReporter2.WarnUnexpectedContent(mWarningCallback, WarningSource.Doc, message, args);
	}
	#endregion

	private readonly ListCollection mLists;
	private readonly ParagraphSprmApplier mParagraphApplier;
	private readonly CharacterStyleReader mCharacterReader;
	private CompatHelper mFib;
	private BinaryReader mReader;
	private readonly LoadContext mContext;
	private readonly IWarningCallback mWarningCallback;

	internal static bool IsLegacyMode;
}
