/*
 * Turns flat key=value attribute strings into the configuration objects used to generate answer
 * sheets. Each element parser first removes one resolved string from the input and splits the rest
 * on three resolved separators. It then cuts each entry at its first equals sign, lowercases the
 * key and assigns the value to the matching property of a new config, or, for ParsePage and
 * ParseChoiceBoxAnswer, of a config the caller passes in. Values go through int, bool or enum
 * parsing, or through the shared helpers ParseFontStyle, ParseBorderStyle and ParseValueList. The
 * class has no fields, so its methods share no state and can be called in any order and any number
 * of times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.CustomAnswerSheet;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.Config.Elements.ScoreGroup;
using Aspose.OMR.Generation.Config.Elements.Table;
using Aspose.OMR.Generation.Config.Enums;

/// <summary>
/// Stateless parser with one method per config type; every parser builds its result only from the
/// string it is given, plus the ref target for the two void methods.
/// </summary>
internal sealed class ConfigParser
{
	public ConfigParser()
	{
	}

	/// <summary>
	/// Builds an AnswerSheetConfig from an attribute string. Integer fields take the value parsed
	/// once before the key chain, and bubble, multiselect and answer-value keys are handled
	/// separately. Entries whose key matches no branch are ignored.
	/// </summary>
	internal AnswerSheetConfig ParseAnswerSheet(string a)
	{
		AnswerSheetConfig answerSheetConfig = new AnswerSheetConfig();
		// Removes the resolved string everywhere before splitting, so it can appear neither in
		// keys nor in values; every element parser below starts with this same step.
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		// RemoveEmptyEntries drops the empty pieces produced by adjacent or leading separators, so
		// each remaining entry is at least one character long.
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		string value;
		for (int i = 0; i < array.Length; i++)
		{
			// IndexOf finds the first equals sign, so the key never contains one, while the value
			// may.
			int num5 = array[i].IndexOf(SymbolConstants.EqualsSign);
			// Skips entries with no equals sign (index -1) and entries that begin with one (index
			// 0, which would give an empty key).
			if (num5 > 0)
			{
				string text = array[i].Substring(0, num5);
				// The value is everything after the first equals sign; "k=a=b" yields key "k" and
				// value "a=b", and "k=" yields an empty value.
				value = array[i].Substring(num5 + 1, array[i].Length - num5 - 1);
				// No continue follows this branch, so the same value also goes through the integer
				// parse and the key chain below.
				if (text.ToLowerInvariant().Equals(StringResolver.Lookup(-1098457860)))
				{
					// Splitting on both parentheses and dropping empty pieces turns "(A)(B)(C)"
					// into A, B, C. Whitespace-only pieces are kept, so "(A) (B)" gives A, a
					// single space, and B.
					string[] array2 = value.Split(new char[]
					{
						'(',
						')'
					});
					List<string> list = new List<string>();
					for (int j = 0; j < array2.Length; j++)
					{
						if (!string.IsNullOrEmpty(array2[j]))
						{
							list.Add(array2[j]);
						}
					}
					answerSheetConfig.AnswersValues = list.ToArray();
				}
				int num;
				// TryParse's result is not checked, so num is 0 whenever the value is not an
				// integer, and every integer branch below then stores 0.
				int.TryParse(value, out num);
				string text2 = text.ToLowerInvariant();
				// Keys are compared after lowercasing, so keys that differ only in case pick the
				// same branch; when a key repeats, the later entry overwrites the earlier one.
				if (text2 == StringResolver.Lookup(-1098457911))
				{
					// Case-insensitive enum parse; on failure BubbleSize keeps whatever the new
					// config already holds.
					if (Enum.TryParse<BubbleSize>(value, true, out var config2))
					{
						answerSheetConfig.BubbleSize = config2;
					}
				}
				else if (text2 == StringResolver.Lookup(-1098457893))
				{
					if (Enum.TryParse<BubbleType>(value, true, out var config3))
					{
						answerSheetConfig.BubbleType = config3;
					}
				}
				else if (text2 == StringResolver.Lookup(-1098464459))
				{
					bool value2;
					// Multiselect is a nullable bool and stays null unless a value that
					// bool.TryParse accepts is present.
					if (bool.TryParse(value.ToLowerInvariant(), out value2))
					{
						answerSheetConfig.Multiselect = new bool?(value2);
					}
				}
				else if (text2 == StringResolver.Lookup(-1098464402))
				{
					// These integer assignments use the shared num from above rather than their
					// own parse, so "abc" stores 0 in the same way as "0" does.
					answerSheetConfig.AnswersCount = num;
				}
				else if (text2 == StringResolver.Lookup(-1098464494))
				{
					answerSheetConfig.ColumnsCount = num;
				}
				else if (text2 == StringResolver.Lookup(-1098464505))
				{
					answerSheetConfig.ElementsCount = num;
				}
				else if (text2 == StringResolver.Lookup(-1098464390))
				{
					answerSheetConfig.StartId = num;
				}
				else if (text2 == StringResolver.Lookup(-1098464437))
				{
					answerSheetConfig.VerticalMargin = num;
				}
				else if (text2 == StringResolver.Lookup(-1098464351))
				{
					answerSheetConfig.Column = num;
				}
			}
		}
		return answerSheetConfig;
	}

	/// <summary>
	/// Builds a TableConfig from only two keys, the answer count and the table type; every other
	/// key skips the entry.
	/// </summary>
	internal TableConfig ParseTable(string a)
	{
		TableConfig tableConfig = new TableConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string value = text.Substring(num + 1, text.Length - num - 1);
				string text3;
				// ToLowerInvariant returns a new string, which is tested and stored in the same
				// expression before the key branches.
				if ((text3 = text2.ToLowerInvariant()) != null)
				{
					if (!(text3 == StringResolver.Lookup(-1098464402)))
					{
						if (!(text3 == StringResolver.Lookup(-1098464332)))
						{
							continue;
						}
						// The parse result is not checked, so an unrecognised type name still
						// assigns TableType, with the enum's default (zero) value.
						Enum.TryParse<TableType>(value, true, out var config);
						tableConfig.TableType = config;
					}
					else
					{
						int num2;
						// A non-integer answer count skips the entry and leaves AnswersCount
						// unchanged.
						if (!int.TryParse(value, out num2))
						{
							continue;
						}
						tableConfig.AnswersCount = num2;
					}
				}
			}
		}
		return tableConfig;
	}

	/// <summary>
	/// Builds a TableHeaderConfig from font family, font size and font style keys, tested in that
	/// order through negated comparisons.
	/// </summary>
	internal TableHeaderConfig ParseTableHeader(string a)
	{
		TableHeaderConfig tableHeaderConfig = new TableHeaderConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string value = text.Substring(num + 1, text.Length - num - 1);
				string text3 = text2.ToLowerInvariant();
				if (!(text3 == StringResolver.Lookup(-1098464377)))
				{
					if (!(text3 == StringResolver.Lookup(-1098464367)))
					{
						if (text3 == StringResolver.Lookup(-1098464287))
						{
							// A font style value may list several style names separated by commas,
							// and ParseFontStyle merges them into one flag value.
							tableHeaderConfig.FontStyle = ParseFontStyle(value);
						}
					}
					else
					{
						int num2;
						if (int.TryParse(value, out num2))
						{
							tableHeaderConfig.FontSize = num2;
						}
					}
				}
				else
				{
					// The font family is stored exactly as written after the equals sign, with no
					// trimming or validation.
					tableHeaderConfig.FontFamily = value;
				}
			}
		}
		return tableHeaderConfig;
	}

	/// <summary>
	/// Builds a TableTitleConfig covering background, colour, font and border settings. The four
	/// per-side border styles each go through ParseBorderStyle.
	/// </summary>
	internal TableTitleConfig ParseTableTitle(string a)
	{
		TableTitleConfig tableTitleConfig = new TableTitleConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098460025))
				{
					// Color parse results are not checked, so an unknown colour name sets
					// BackgroundColor to the enum's default value rather than leaving it
					// untouched.
					Enum.TryParse<Color>(text3, true, out var config);
					tableTitleConfig.BackgroundColor = config;
				}
				else if (text4 == StringResolver.Lookup(-1098464316))
				{
					// ParseBorderStyle returns null for a blank value, so a key with nothing after
					// the equals sign clears BorderTopStyle.
					tableTitleConfig.BorderTopStyle = ParseBorderStyle(text3);
				}
				else if (text4 == StringResolver.Lookup(-1098464291))
				{
					// BorderSize changes only when the value is a valid integer.
					if (int.TryParse(text3, out var num4))
					{
						tableTitleConfig.BorderSize = num4;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464377))
				{
					tableTitleConfig.FontFamily = text3;
				}
				else if (text4 == StringResolver.Lookup(-1098464272))
				{
					Enum.TryParse<Color>(text3, true, out var config2);
					tableTitleConfig.Color = config2;
				}
				else if (text4 == StringResolver.Lookup(-1098464367))
				{
					if (int.TryParse(text3, out var num5))
					{
						tableTitleConfig.FontSize = num5;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464287))
				{
					tableTitleConfig.FontStyle = ParseFontStyle(text3);
				}
				else if (text4 == StringResolver.Lookup(-1098464721))
				{
					// As with the colours, BorderType receives the enum default when the name is
					// not recognised.
					Enum.TryParse<BorderType>(text3, true, out var config4);
					tableTitleConfig.BorderType = config4;
				}
				else if (text4 == StringResolver.Lookup(-1098464718))
				{
					Enum.TryParse<Color>(text3, true, out var config3);
					tableTitleConfig.BorderColor = config3;
				}
				else if (text4 == StringResolver.Lookup(-1098464753))
				{
					tableTitleConfig.BorderBottomStyle = ParseBorderStyle(text3);
				}
				else if (text4 == StringResolver.Lookup(-1098464671))
				{
					tableTitleConfig.BorderLeftStyle = ParseBorderStyle(text3);
				}
				else if (text4 == StringResolver.Lookup(-1098464647))
				{
					tableTitleConfig.BorderRightStyle = ParseBorderStyle(text3);
				}
			}
		}
		return tableTitleConfig;
	}

	/// <summary>
	/// Builds a ScoreAnswerConfig. Content type, alignment, score and font settings are read from
	/// the attribute string.
	/// </summary>
	internal ScoreAnswerConfig ParseScoreAnswer(string a)
	{
		ScoreAnswerConfig scoreAnswerConfig = new ScoreAnswerConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098464688))
				{
					// This ContentType parse has no ignoreCase flag, so the value must match the
					// enum name's case exactly. Unlike ParseContent, a lowercase name is rejected
					// here.
					if (Enum.TryParse<ContentType>(text3, out var contentType))
					{
						scoreAnswerConfig.ContentType = contentType;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464595))
				{
					if (Enum.TryParse<AlignmentEnum>(text3, true, out var alignment))
					{
						scoreAnswerConfig.Alignment = alignment;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464591))
				{
					// int.Parse throws a FormatException for a non-integer score and an
					// OverflowException beyond the int range, so such input aborts the whole
					// parse.
					scoreAnswerConfig.Score = int.Parse(text3);
				}
				else if (text4 == StringResolver.Lookup(-1098464377))
				{
					scoreAnswerConfig.FontFamily = text3;
				}
				else if (text4 == StringResolver.Lookup(-1098464367))
				{
					if (int.TryParse(text3, out var num3))
					{
						scoreAnswerConfig.FontSize = num3;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464287))
				{
					scoreAnswerConfig.FontStyle = ParseFontStyle(text3);
				}
			}
		}
		return scoreAnswerConfig;
	}

	/// <summary>
	/// Builds a BubbleSheetConfig. Value lists and extra columns are parsed by ParseValueList;
	/// position, count, margin and bubble keys go through TryParse.
	/// </summary>
	internal BubbleSheetConfig ParseGridValues(string a)
	{
		BubbleSheetConfig bubbleSheetConfig = new BubbleSheetConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				// Each values entry replaces the whole list, so only the last one in the string
				// survives.
				if (text2.ToLowerInvariant() == StringResolver.Lookup(-1098464635))
				{
					bubbleSheetConfig.Values = ParseValueList(text3);
					continue;
				}
				if (text2.ToLowerInvariant() == StringResolver.Lookup(-1098464632))
				{
					// Extra-column entries accumulate instead of replacing: the first creates a
					// one-element jagged array, and each later one appends another column in the
					// order it appears.
					if (bubbleSheetConfig.ExtraColumns == null)
					{
						bubbleSheetConfig.ExtraColumns = new string[1][];
						bubbleSheetConfig.ExtraColumns[0] = ParseValueList(text3).ToArray();
					}
					else
					{
						string[][] extraColumns = bubbleSheetConfig.ExtraColumns;
						// Array.Resize allocates a larger array and copies the references into it.
						// The local copy is resized and then written back to the property, because
						// the property itself cannot be passed by ref.
						Array.Resize(ref extraColumns, extraColumns.Length + 1);
						extraColumns[extraColumns.Length - 1] = ParseValueList(text3).ToArray();
						bubbleSheetConfig.ExtraColumns = extraColumns;
					}
					continue;
				}
				// The key is lowercased again here for the remaining scalar keys, which are
				// ignored when their values do not parse.
				string text5 = text2.ToLowerInvariant();
				if (text5 == StringResolver.Lookup(-1098464494))
				{
					if (int.TryParse(text3, out var num2))
					{
						bubbleSheetConfig.ColumnsCount = num2;
					}
				}
				else if (text5 == StringResolver.Lookup(-1098464539))
				{
					if (int.TryParse(text3, out var num3))
					{
						bubbleSheetConfig.X = num3;
					}
				}
				else if (text5 == StringResolver.Lookup(-1098464531))
				{
					if (int.TryParse(text3, out var num4))
					{
						bubbleSheetConfig.Y = num4;
					}
				}
				else if (text5 == StringResolver.Lookup(-1098464437))
				{
					if (int.TryParse(text3, out var num5))
					{
						bubbleSheetConfig.VerticalMargin = num5;
					}
				}
				else if (text5 == StringResolver.Lookup(-1098457911))
				{
					if (Enum.TryParse<BubbleSize>(text3, true, out var config))
					{
						bubbleSheetConfig.BubbleSize = config;
					}
				}
				else if (text5 == StringResolver.Lookup(-1098457893))
				{
					if (Enum.TryParse<BubbleType>(text3, true, out var config3))
					{
						bubbleSheetConfig.BubbleType = config3;
					}
				}
			}
		}
		return bubbleSheetConfig;
	}

	/// <summary>
	/// Builds a TableContentConfig. Column and row indexes are required to be valid integers,
	/// because they are parsed with int.Parse.
	/// </summary>
	internal TableContentConfig ParseTableContent(string a)
	{
		TableContentConfig tableContentConfig = new TableContentConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098464688))
				{
					// Case-sensitive ContentType parse, as in ParseScoreAnswer; a value that fails
					// leaves the property unchanged.
					if (Enum.TryParse<ContentType>(text3, out var contentType))
					{
						tableContentConfig.ContentType = contentType;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464595))
				{
					if (Enum.TryParse<AlignmentEnum>(text3, true, out var alignment))
					{
						tableContentConfig.Alignment = alignment;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464351))
				{
					// int.Parse throws on a non-integer or out-of-range Column or Row, so a bad
					// cell index stops parsing instead of being skipped.
					tableContentConfig.Column = int.Parse(text3);
				}
				else if (text4 == StringResolver.Lookup(-1098464523))
				{
					tableContentConfig.Row = int.Parse(text3);
				}
				else if (text4 == StringResolver.Lookup(-1098464377))
				{
					tableContentConfig.FontFamily = text3;
				}
				else if (text4 == StringResolver.Lookup(-1098464367))
				{
					if (int.TryParse(text3, out var num2))
					{
						tableContentConfig.FontSize = num2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464287))
				{
					tableContentConfig.FontStyle = ParseFontStyle(text3);
				}
			}
		}
		return tableContentConfig;
	}

	/// <summary>
	/// Builds a CompositeGridConfig. Value lists and repeatable extra rows use ParseValueList;
	/// layout, header and bubble keys use TryParse.
	/// </summary>
	internal CompositeGridConfig ParseCompositeGrid(string a)
	{
		CompositeGridConfig grid = new CompositeGridConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		string value;
		foreach (string key in array)
		{
			int num = key.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text = key.Substring(0, num);
				value = key.Substring(num + 1, key.Length - num - 1);
				// A later values entry replaces an earlier one.
				if (text.ToLowerInvariant() == StringResolver.Lookup(-1098464635))
				{
					grid.Values = ParseValueList(value);
					continue;
				}
				if (text.ToLowerInvariant() == StringResolver.Lookup(-1098464513))
				{
					// Extra-row entries accumulate one row per occurrence, using the same
					// resize-and-write-back pattern as ExtraColumns in ParseGridValues.
					if (grid.ExtraRow == null)
					{
						grid.ExtraRow = new string[1][];
						grid.ExtraRow[0] = ParseValueList(value).ToArray();
					}
					else
					{
						string[][] extraRow = grid.ExtraRow;
						Array.Resize(ref extraRow, extraRow.Length + 1);
						extraRow[extraRow.Length - 1] = ParseValueList(value).ToArray();
						grid.ExtraRow = extraRow;
					}
					continue;
				}
				string text2 = text.ToLowerInvariant();
				if (text2 == StringResolver.Lookup(-1098457893))
				{
					if (Enum.TryParse<BubbleType>(value, true, out var bubbleType))
					{
						grid.BubbleType = bubbleType;
					}
				}
				else if (text2 == StringResolver.Lookup(-1098457911))
				{
					if (Enum.TryParse<BubbleSize>(value, true, out var config2))
					{
						grid.BubbleSize = config2;
					}
				}
				else if (text2 == StringResolver.Lookup(-1098464561))
				{
					// GridOrientation is assigned even when parsing fails, and then takes the enum
					// default.
					Enum.TryParse<Orientation>(value, true, out var config3);
					grid.GridOrientation = config3;
				}
				else if (text2 == StringResolver.Lookup(-1098464551))
				{
					// HeaderType also falls back to the enum default when the name is unknown.
					Enum.TryParse<GridHeaderTypeEnum>(value, true, out var headerType);
					grid.HeaderType = headerType;
				}
				else if (text2 == StringResolver.Lookup(-1098464981))
				{
					if (int.TryParse(value, out var rotationAngle))
					{
						grid.RotationAngle = rotationAngle;
					}
				}
				else if (text2 == StringResolver.Lookup(-1098464351))
				{
					if (int.TryParse(value, out var intValue))
					{
						grid.Column = intValue;
					}
				}
				else if (text2 == "x")
				{
					if (int.TryParse(value, out var xPosition))
					{
						grid.XPosition = xPosition;
					}
				}
				else if (text2 == "y")
				{
					if (int.TryParse(value, out var yPosition))
					{
						grid.YPosition = yPosition;
					}
				}
				else if (text2 == StringResolver.Lookup(-1098464494))
				{
					if (int.TryParse(value, out var columnsCount))
					{
						grid.ColumnsCount = columnsCount;
					}
				}
				else if (text2 == StringResolver.Lookup(-1098464595))
				{
					// GridAlignment is set even on a failed parse, unlike the bubble keys above,
					// which keep their prior value.
					Enum.TryParse<AlignmentEnum>(value, true, out var config4);
					grid.GridAlignment = config4;
				}
				else if (text2 == StringResolver.Lookup(-1098464962))
				{
					if (int.TryParse(value, out var headerBorderSize))
					{
						grid.HeaderBorderSize = headerBorderSize;
					}
				}
				else if (text2 == StringResolver.Lookup(-1098465007))
				{
					Enum.TryParse<Color>(value, true, out var config);
					grid.HeaderBorderColor = config;
				}
				else if (text2 == StringResolver.Lookup(-1098464437))
				{
					if (int.TryParse(value, out var verticalMargin))
					{
						grid.VerticalMargin = verticalMargin;
					}
				}
				else if (text2 == StringResolver.Lookup(-1098464917))
				{
					// The value is lowercased before bool.TryParse; a non-boolean value leaves
					// DisplayHint unchanged.
					if (bool.TryParse(value.ToLowerInvariant(), out var result))
					{
						grid.DisplayHint = result;
					}
				}
			}
		}
		return grid;
	}

	/// <summary>
	/// Builds a PositionedBlockConfig from x, y, width and height. Each is assigned only when its
	/// value is a valid integer.
	/// </summary>
	internal PositionedBlockConfig ParsePositionedBlock(string a)
	{
		PositionedBlockConfig positionedBlockConfig = new PositionedBlockConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string value = text.Substring(num + 1, text.Length - num - 1);
				string text3 = text2.ToLowerInvariant();
				// The negated chain tests the keys in the order x position, y position, width,
				// height; any other key reaches a continue.
				if (!(text3 == StringResolver.Lookup(-1098464539)))
				{
					if (!(text3 == StringResolver.Lookup(-1098464531)))
					{
						if (!(text3 == StringResolver.Lookup(-1098464956)))
						{
							if (!(text3 == StringResolver.Lookup(-1098464952)))
							{
								continue;
							}
							int num2;
							if (int.TryParse(value, out num2))
							{
								positionedBlockConfig.Height = num2;
							}
						}
						else
						{
							int num3;
							if (!int.TryParse(value, out num3))
							{
								continue;
							}
							positionedBlockConfig.Width = num3;
						}
					}
					else
					{
						int num4;
						if (!int.TryParse(value, out num4))
						{
							continue;
						}
						positionedBlockConfig.YPosition = num4;
					}
				}
				else
				{
					int num5;
					if (!int.TryParse(value, out num5))
					{
						continue;
					}
					positionedBlockConfig.XPosition = num5;
				}
			}
		}
		return positionedBlockConfig;
	}

	/// <summary>
	/// Builds an EmptyLineConfig that reads only the height key.
	/// </summary>
	internal EmptyLineConfig ParseEmptyLine(string a)
	{
		EmptyLineConfig emptyLineConfig = new EmptyLineConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < array.Length; i++)
		{
			int num = array[i].IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string value = array[i].Substring(num + 1, array[i].Length - num - 1);
				string text = array[i].Substring(0, num).ToLowerInvariant();
				if (text == StringResolver.Lookup(-1098464952))
				{
					// int.Parse throws for a height that is not a valid int, so bad input raises
					// an exception instead of being skipped.
					emptyLineConfig.Height = int.Parse(value);
				}
			}
		}
		return emptyLineConfig;
	}

	/// <summary>
	/// Builds a CustomTriggerConfig. Trigger and bubble enums are parsed case-insensitively, and
	/// the value and target keys are copied as raw text.
	/// </summary>
	internal CustomTriggerConfig ParseCustomTrigger(string a)
	{
		CustomTriggerConfig customTriggerConfig = new CustomTriggerConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098464929))
				{
					if (Enum.TryParse<TriggerType>(text3, true, out var config))
					{
						customTriggerConfig.TriggerType = config;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464856))
				{
					// Value and Target keep the exact text after the first equals sign, including
					// any further equals signs.
					customTriggerConfig.Value = text3;
				}
				else if (text4 == StringResolver.Lookup(-1098464836))
				{
					customTriggerConfig.Target = text3;
				}
				else if (text4 == StringResolver.Lookup(-1098457911))
				{
					if (Enum.TryParse<BubbleSize>(text3, true, out var config2))
					{
						customTriggerConfig.BubbleSize = config2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098457893))
				{
					if (Enum.TryParse<BubbleType>(text3, true, out var config3))
					{
						customTriggerConfig.BubbleType = config3;
					}
				}
			}
		}
		return customTriggerConfig;
	}

	/// <summary>
	/// Builds a ScoreQuestionConfig with proportions, font settings and a score display mode.
	/// </summary>
	internal ScoreQuestionConfig ParseScoreQuestion(string a)
	{
		ScoreQuestionConfig scoreQuestionConfig = new ScoreQuestionConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098464893))
				{
					// Removes a resolved string, splits on '-' and parses each piece as an int.
					// For "1-2-1" this gives [1, 2, 1]. An empty piece, as from a trailing dash,
					// or any non-integer piece throws during ToList.
					scoreQuestionConfig.Proportions = (from id in text3.Replace(StringResolver.Lookup(-1098464779), string.Empty).Split('-')
						select int.Parse(id)).ToList();
				}
				else if (text4 == StringResolver.Lookup(-1098464377))
				{
					scoreQuestionConfig.FontFamily = text3;
				}
				else if (text4 == StringResolver.Lookup(-1098464367))
				{
					if (int.TryParse(text3, out var num2))
					{
						scoreQuestionConfig.FontSize = num2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464287))
				{
					scoreQuestionConfig.FontStyle = ParseFontStyle(text3);
				}
				else if (text4 == StringResolver.Lookup(-1098464871))
				{
					if (Enum.TryParse<ScoreDisplay>(text3, true, out var scoreDisplay))
					{
						scoreQuestionConfig.ScoreDisplay = scoreDisplay;
					}
				}
			}
		}
		return scoreQuestionConfig;
	}

	/// <summary>
	/// Builds a CheckBoxConfig with bubble appearance, orientation, selection, name visibility,
	/// threshold and font keys.
	/// </summary>
	internal CheckBoxConfig ParseCheckBox(string a)
	{
		CheckBoxConfig checkBoxConfig = new CheckBoxConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098457911))
				{
					// The value is lowercased before a parse that already ignores case, so the
					// outcome equals the parse without lowercasing.
					if (Enum.TryParse<BubbleSize>(text3.ToLowerInvariant(), true, out var config))
					{
						checkBoxConfig.BubbleSize = config;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098457893))
				{
					if (Enum.TryParse<BubbleType>(text3.ToLowerInvariant(), true, out var config2))
					{
						checkBoxConfig.BubbleType = config2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464561))
				{
					if (Enum.TryParse<Orientation>(text3, true, out var config3))
					{
						checkBoxConfig.Orientation = config3;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464377))
				{
					checkBoxConfig.FontFamily = text3;
				}
				else if (text4 == StringResolver.Lookup(-1098464459))
				{
					if (bool.TryParse(text3.ToLowerInvariant(), out var result2))
					{
						checkBoxConfig.Multiselect = result2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464367))
				{
					if (int.TryParse(text3, out var num3))
					{
						checkBoxConfig.FontSize = num3;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464771))
				{
					if (bool.TryParse(text3.ToLowerInvariant(), out var result))
					{
						checkBoxConfig.HideName = result;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464819))
				{
					// Threshold changes only on a valid integer; any range check on it would
					// happen outside this parser.
					if (int.TryParse(text3, out var num2))
					{
						checkBoxConfig.Threshold = num2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464287))
				{
					checkBoxConfig.FontStyle = ParseFontStyle(text3);
				}
			}
		}
		return checkBoxConfig;
	}

	/// <summary>
	/// Builds a ScoreHeaderConfig with alignment, score, header type, content type and font keys.
	/// All of them except font family and font style are assigned only on a successful parse.
	/// </summary>
	internal ScoreHeaderConfig ParseScoreHeader(string a)
	{
		ScoreHeaderConfig scoreHeaderConfig = new ScoreHeaderConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098464595))
				{
					if (Enum.TryParse<AlignmentEnum>(text3, true, out var alignment))
					{
						scoreHeaderConfig.Alignment = alignment;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464591))
				{
					if (int.TryParse(text3, out var num2))
					{
						scoreHeaderConfig.Score = num2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464551))
				{
					if (Enum.TryParse<ScoreHeaderType>(text3, true, out var headerType))
					{
						scoreHeaderConfig.HeaderType = headerType;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464377))
				{
					scoreHeaderConfig.FontFamily = text3;
				}
				else if (text4 == StringResolver.Lookup(-1098464688))
				{
					// ContentType is again parsed case-sensitively here, unlike the header type
					// just above.
					if (Enum.TryParse<ContentType>(text3, out var contentType))
					{
						scoreHeaderConfig.ContentType = contentType;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464367))
				{
					if (int.TryParse(text3, out var num3))
					{
						scoreHeaderConfig.FontSize = num3;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464287))
				{
					scoreHeaderConfig.FontStyle = ParseFontStyle(text3);
				}
			}
		}
		return scoreHeaderConfig;
	}

	/// <summary>
	/// Builds a ScoreGroupConfig that reads a single group-type key.
	/// </summary>
	internal ScoreGroupConfig ParseScoreGroup(string a)
	{
		ScoreGroupConfig scoreGroupConfig = new ScoreGroupConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < array.Length; i++)
		{
			int num = array[i].IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text = array[i].Substring(0, num);
				string config = array[i].Substring(num + 1, array[i].Length - num - 1);
				string text2 = text.ToLowerInvariant();
				// The && short-circuits, so the enum parse runs only for the matching key, and
				// ScoreGroupType is set only when it succeeds.
				if (text2 == StringResolver.Lookup(-1098464803) && Enum.TryParse<ScoreGroupType>(config, true, out var result))
				{
					scoreGroupConfig.ScoreGroupType = result;
				}
			}
		}
		return scoreGroupConfig;
	}

	/// <summary>
	/// Builds a ChoiceBoxConfig with colour, text alignment, font, multiselect and question-number
	/// display keys.
	/// </summary>
	internal ChoiceBoxConfig ParseChoiceBox(string a)
	{
		ChoiceBoxConfig choiceBoxConfig = new ChoiceBoxConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098464272))
				{
					if (Enum.TryParse<Color>(text3, true, out var config))
					{
						choiceBoxConfig.Color = config;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464595))
				{
					if (Enum.TryParse<AlignmentEnum>(text3, true, out var alignment))
					{
						choiceBoxConfig.TextAlignment = alignment;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464377))
				{
					choiceBoxConfig.FontFamily = text3;
				}
				else if (text4 == StringResolver.Lookup(-1098464459))
				{
					if (bool.TryParse(text3.ToLowerInvariant(), out var result2))
					{
						choiceBoxConfig.Multiselect = result2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098465238))
				{
					// DisplayQuestionNumber keeps its existing value unless the text parses as a
					// boolean.
					if (bool.TryParse(text3.ToLowerInvariant(), out var result))
					{
						choiceBoxConfig.DisplayQuestionNumber = result;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464367))
				{
					if (int.TryParse(text3, out var num3))
					{
						choiceBoxConfig.FontSize = num3;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464287))
				{
					choiceBoxConfig.FontStyle = ParseFontStyle(text3);
				}
			}
		}
		return choiceBoxConfig;
	}

	/// <summary>
	/// Unlike most parsers, this one fills a PageConfig the caller provides. Keys absent from the
	/// string leave that config's existing values in place.
	/// </summary>
	internal void ParsePage(string a, ref PageConfig pageConfig)
	{
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098464561))
				{
					if (Enum.TryParse<Orientation>(text3, true, out var config))
					{
						pageConfig.Orientation = config;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098465279))
				{
					// PaperSize accepts enum names case-insensitively, and also numeric strings,
					// which Enum.TryParse converts even when no named member has that value.
					if (Enum.TryParse<PaperSize>(text3, true, out var config2))
					{
						pageConfig.PaperSize = config2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098465264))
				{
					if (int.TryParse(text3, out var num3))
					{
						pageConfig.LeftMargin = num3;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098465182))
				{
					if (int.TryParse(text3, out var num2))
					{
						pageConfig.RightMargin = num2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098465153))
				{
					if (Enum.TryParse<RotationPointPosition>(text3, true, out var config3))
					{
						pageConfig.RotationPointPosition = config3;
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills an existing ChoiceBoxAnswerConfig passed by the caller. Colour, alignment, font, row
	/// index and bubble value are overwritten only for keys that are present.
	/// </summary>
	internal void ParseChoiceBoxAnswer(string a, ref ChoiceBoxAnswerConfig answerConfig)
	{
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098464272))
				{
					if (Enum.TryParse<Color>(text3, true, out var config))
					{
						answerConfig.Color = config;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464595))
				{
					if (Enum.TryParse<AlignmentEnum>(text3, true, out var alignment))
					{
						answerConfig.TextAlignment = alignment;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464367))
				{
					if (int.TryParse(text3, out var num3))
					{
						answerConfig.FontSize = num3;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098465187))
				{
					if (int.TryParse(text3, out var num2))
					{
						answerConfig.RowIndex = num2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464377))
				{
					answerConfig.FontFamily = text3;
				}
				else if (text4 == StringResolver.Lookup(-1098464287))
				{
					answerConfig.FontStyle = ParseFontStyle(text3);
				}
				else if (text4 == StringResolver.Lookup(-1098465107))
				{
					// BubbleValue is the raw text after the first equals sign, with no parsing.
					answerConfig.BubbleValue = text3;
				}
			}
		}
	}

	/// <summary>
	/// Builds a BubbleArrayConfig. It parses two parenthesised lists, answer values and recognition
	/// values, plus bubble, font, threshold, height and padding keys.
	/// </summary>
	internal BubbleArrayConfig ParseBubbleArray(string a)
	{
		BubbleArrayConfig bubbleArrayConfig = new BubbleArrayConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num <= 0)
			{
				continue;
			}
			string text2 = text.Substring(0, num);
			string value = text.Substring(num + 1, text.Length - num - 1);
			// These two keys are compared with a case-insensitive equality on the original key,
			// rather than against the lowercased copy the later branches use.
			if (StringResolver.Lookup(-1098457860).Equals(text2, StringComparison.InvariantCultureIgnoreCase))
			{
				string[] array2 = value.Split(new char[]
				{
					'(',
					')'
				});
				List<string> list = new List<string>();
				for (int j = 0; j < array2.Length; j++)
				{
					if (!string.IsNullOrEmpty(array2[j]))
					{
						list.Add(array2[j]);
					}
				}
				// The list becomes the property value; as in ParseAnswerSheet, "(A)(B)" gives A
				// and B, and whitespace between groups stays as its own item.
				bubbleArrayConfig.AnswersValues = list.ToList();
				continue;
			}
			if (StringResolver.Lookup(-1098465090).Equals(text2, StringComparison.InvariantCultureIgnoreCase))
			{
				string[] array3 = value.Split(new char[]
				{
					'(',
					')'
				});
				List<string> list2 = new List<string>();
				for (int k = 0; k < array3.Length; k++)
				{
					if (!string.IsNullOrEmpty(array3[k]))
					{
						list2.Add(array3[k]);
					}
				}
				// Recognition values are split exactly like the answer values, and a later entry
				// replaces an earlier one.
				bubbleArrayConfig.RecognitionValues = list2.ToList();
				continue;
			}
			string text3 = text2.ToLowerInvariant();
			if (text3 == StringResolver.Lookup(-1098457911))
			{
				if (Enum.TryParse<BubbleSize>(value, true, out var config2))
				{
					bubbleArrayConfig.BubbleSize = config2;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098457893))
			{
				if (Enum.TryParse<BubbleType>(value, true, out var config))
				{
					bubbleArrayConfig.BubbleType = config;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098464377))
			{
				bubbleArrayConfig.FontFamily = value;
			}
			else if (text3 == StringResolver.Lookup(-1098464367))
			{
				if (int.TryParse(value, out var num2))
				{
					bubbleArrayConfig.FontSize = num2;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098464819))
			{
				if (int.TryParse(value, out var num5))
				{
					bubbleArrayConfig.Threshold = num5;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098464287))
			{
				bubbleArrayConfig.FontStyle = ParseFontStyle(value);
			}
			else if (text3 == StringResolver.Lookup(-1098464952))
			{
				if (int.TryParse(value, out var num6))
				{
					bubbleArrayConfig.Height = num6;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098465135))
			{
				if (int.TryParse(value, out var num4))
				{
					bubbleArrayConfig.HorizontalPadding = num4;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098465048))
			{
				if (int.TryParse(value, out var num3))
				{
					bubbleArrayConfig.VerticalPadding = num3;
				}
			}
		}
		return bubbleArrayConfig;
	}

	/// <summary>
	/// Builds a BarcodeConfig with content, alignment, position, symbology, QR version, height,
	/// text drawing and rotation keys.
	/// </summary>
	internal BarcodeConfig ParseBarcode(string a)
	{
		BarcodeConfig barcodeConfig = new BarcodeConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num <= 0)
			{
				continue;
			}
			string text2 = text.Substring(0, num);
			string value = text.Substring(num + 1, text.Length - num - 1);
			string text3 = text2.ToLowerInvariant();
			if (text3 == StringResolver.Lookup(-1098464856))
			{
				barcodeConfig.Value = value;
			}
			else if (text3 == StringResolver.Lookup(-1098464595))
			{
				// Align receives the enum default when the name does not parse.
				Enum.TryParse<AlignmentEnum>(value, true, out var config3);
				barcodeConfig.Align = config3;
			}
			else if (text3 == "x")
			{
				if (int.TryParse(value, out var num5))
				{
					barcodeConfig.X = num5;
				}
			}
			else if (text3 == "y")
			{
				if (int.TryParse(value, out var num6))
				{
					barcodeConfig.Y = num6;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098465087))
			{
				Enum.TryParse<BarcodeType>(value, true, out var config);
				barcodeConfig.BarcodeType = config;
			}
			else if (text3 == StringResolver.Lookup(-1098465070))
			{
				if (int.TryParse(value, out var num4))
				{
					// Any integer is cast straight to QRVersion, so numbers outside the named
					// versions are stored as they are.
					barcodeConfig.BarcodeQRVersion = (QRVersion)num4;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098464952))
			{
				if (int.TryParse(value, out var num2))
				{
					barcodeConfig.Height = num2;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098463443))
			{
				// The parse result is ignored, so any non-boolean value sets DrawCodetext to
				// false.
				bool.TryParse(value.ToLowerInvariant(), out var result);
				barcodeConfig.DrawCodetext = result;
			}
			else if (text3 == StringResolver.Lookup(-1098463438))
			{
				// Lowercasing has no effect on integer parsing; RotationAngle changes only on a
				// valid integer.
				if (int.TryParse(value.ToLowerInvariant(), out var num3))
				{
					barcodeConfig.RotationAngle = num3;
				}
			}
		}
		return barcodeConfig;
	}

	internal CustomRowConfig ParseCustomRow(string a)
	{
		CustomRowConfig customRowConfig = new CustomRowConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		return customRowConfig;
	}

	/// <summary>
	/// Builds a CustomAnswerSheetConfig with amount, border, proportions, column count and start
	/// id. Amount and ColumnsCount use int.Parse and throw on bad input, while BorderSize and
	/// StartId are skipped when invalid.
	/// </summary>
	internal CustomAnswerSheetConfig ParseCustomAnswerSheet(string a)
	{
		CustomAnswerSheetConfig customAnswerSheetConfig = new CustomAnswerSheetConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num <= 0)
			{
				continue;
			}
			string text2 = text.Substring(0, num);
			string text3 = text.Substring(num + 1, text.Length - num - 1);
			string text4 = text2.ToLowerInvariant();
			if (text4 == StringResolver.Lookup(-1098463479))
			{
				// An Amount value that is not a valid int throws and ends the whole parse.
				customAnswerSheetConfig.Amount = int.Parse(text3);
			}
			else if (text4 == StringResolver.Lookup(-1098464721))
			{
				Enum.TryParse<BorderType>(text3, true, out var config);
				customAnswerSheetConfig.BorderType = config;
			}
			else if (text4 == StringResolver.Lookup(-1098464893))
			{
				// Proportions are parsed as in ParseScoreQuestion: a resolved string is removed,
				// the rest is split on dashes, and each piece is parsed with int.Parse.
				customAnswerSheetConfig.Proportions = (from id in text3.Replace(StringResolver.Lookup(-1098464779), string.Empty).Split('-')
					select int.Parse(id)).ToList();
			}
			else if (text4 == StringResolver.Lookup(-1098464494))
			{
				// ColumnsCount uses int.Parse here, whereas most other parsers use TryParse for
				// the column count.
				customAnswerSheetConfig.ColumnsCount = int.Parse(text3);
			}
			else if (text4 == StringResolver.Lookup(-1098464291))
			{
				if (int.TryParse(text3, out var num2))
				{
					customAnswerSheetConfig.BorderSize = num2;
				}
			}
			else if (text4 == StringResolver.Lookup(-1098464718))
			{
				Enum.TryParse<Color>(text3, true, out var config2);
				customAnswerSheetConfig.BorderColor = config2;
			}
			else if (text4 == StringResolver.Lookup(-1098464316))
			{
				customAnswerSheetConfig.BorderTopStyle = ParseBorderStyle(text3);
			}
			else if (text4 == StringResolver.Lookup(-1098464753))
			{
				customAnswerSheetConfig.BorderBottomStyle = ParseBorderStyle(text3);
			}
			else if (text4 == StringResolver.Lookup(-1098464671))
			{
				customAnswerSheetConfig.BorderLeftStyle = ParseBorderStyle(text3);
			}
			else if (text4 == StringResolver.Lookup(-1098464647))
			{
				customAnswerSheetConfig.BorderRightStyle = ParseBorderStyle(text3);
			}
			else if (text4 == StringResolver.Lookup(-1098464390))
			{
				if (int.TryParse(text3, out var num3))
				{
					customAnswerSheetConfig.StartId = num3;
				}
			}
		}
		return customAnswerSheetConfig;
	}

	/// <summary>
	/// Builds a VerticalChoiceBoxConfig from a threshold key and a top-padding key, each assigned
	/// only when the value is an integer.
	/// </summary>
	internal VerticalChoiceBoxConfig ParseVerticalChoiceBox(string a)
	{
		VerticalChoiceBoxConfig verticalChoiceBoxConfig = new VerticalChoiceBoxConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < array.Length; i++)
		{
			int num = array[i].IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text = array[i].Substring(0, num);
				string value = array[i].Substring(num + 1, array[i].Length - num - 1);
				string text2 = text.ToLowerInvariant();
				// The threshold is checked first; any key other than these two reaches a continue.
				if (!(text2 == StringResolver.Lookup(-1098464819)))
				{
					if (!(text2 == StringResolver.Lookup(-1098463460)))
					{
						continue;
					}
					int num2;
					if (int.TryParse(value, out num2))
					{
						verticalChoiceBoxConfig.TopPadding = num2;
					}
				}
				else
				{
					int num3;
					if (!int.TryParse(value, out num3))
					{
						continue;
					}
					verticalChoiceBoxConfig.Threshold = num3;
				}
			}
		}
		return verticalChoiceBoxConfig;
	}

	/// <summary>
	/// Builds an AnswerConfig with bubble type, selectability, bubble position and bubble offsets.
	/// </summary>
	internal AnswerConfig ParseAnswer(string a)
	{
		AnswerConfig answerConfig = new AnswerConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098457893))
				{
					// BubbleType is assigned even when parsing fails, while BubblePosition below
					// keeps its prior value on failure.
					Enum.TryParse<BubbleType>(text3, true, out var config);
					answerConfig.BubbleType = config;
				}
				else if (text4 == StringResolver.Lookup(-1098463378))
				{
					if (bool.TryParse(text3.ToLowerInvariant(), out var result))
					{
						answerConfig.Selectable = result;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098463367))
				{
					if (Enum.TryParse<BubblePositionType>(text3, true, out var config2))
					{
						answerConfig.BubblePosition = config2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098463401))
				{
					// Offsets accept any int, including negative values.
					if (int.TryParse(text3, out var num2))
					{
						answerConfig.BubbleOffsetX = num2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098463315))
				{
					if (int.TryParse(text3, out var num3))
					{
						answerConfig.BubbleOffsetY = num3;
					}
				}
			}
		}
		return answerConfig;
	}

	/// <summary>
	/// Builds an InputGroup with separate label and input border types, a shared border colour and
	/// size, and four per-side border styles.
	/// </summary>
	internal InputGroup ParseInputGroup(string a)
	{
		InputGroup inputGroup = new InputGroup();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num <= 0)
			{
				continue;
			}
			string text2 = text.Substring(0, num);
			string value = text.Substring(num + 1, text.Length - num - 1);
			string text3 = text2.ToLowerInvariant();
			if (text3 == StringResolver.Lookup(-1098463301))
			{
				// Both border types fall back to the enum default on an unrecognised name.
				Enum.TryParse<BorderType>(value, true, out var config2);
				inputGroup.LabelBorder = config2;
			}
			else if (text3 == StringResolver.Lookup(-1098463340))
			{
				Enum.TryParse<BorderType>(value, true, out var config);
				inputGroup.InputBorder = config;
			}
			else if (text3 == StringResolver.Lookup(-1098464718))
			{
				Enum.TryParse<Color>(value, true, out var config3);
				inputGroup.BorderColor = config3;
			}
			else if (text3 == StringResolver.Lookup(-1098464291))
			{
				if (int.TryParse(value, out var num2))
				{
					inputGroup.BorderSize = num2;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098464316))
			{
				// Each side style comes from ParseBorderStyle and may be null, a disabled style,
				// or a size with an optional colour.
				inputGroup.BorderTopStyle = ParseBorderStyle(value);
			}
			else if (text3 == StringResolver.Lookup(-1098464753))
			{
				inputGroup.BorderBottomStyle = ParseBorderStyle(value);
			}
			else if (text3 == StringResolver.Lookup(-1098464671))
			{
				inputGroup.BorderLeftStyle = ParseBorderStyle(value);
			}
			else if (text3 == StringResolver.Lookup(-1098464647))
			{
				inputGroup.BorderRightStyle = ParseBorderStyle(value);
			}
		}
		return inputGroup;
	}

	/// <summary>
	/// Builds a BlockConfig with padding, background, border, height, column, overflow and clipping
	/// keys.
	/// </summary>
	internal BlockConfig ParseBlock(string a)
	{
		BlockConfig blockConfig = new BlockConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string value = text.Substring(num + 1, text.Length - num - 1);
				string text3 = text2.ToLowerInvariant();
				if (text3 == StringResolver.Lookup(-1098465048))
				{
					if (int.TryParse(value, out var num3))
					{
						blockConfig.VerticalPadding = num3;
					}
				}
				else if (text3 == StringResolver.Lookup(-1098460025))
				{
					if (Enum.TryParse<Color>(value, true, out var config5))
					{
						blockConfig.BackgroundColor = config5;
					}
				}
				else if (text3 == StringResolver.Lookup(-1098464316))
				{
					blockConfig.BorderTopStyle = ParseBorderStyle(value);
				}
				else if (text3 == StringResolver.Lookup(-1098465135))
				{
					if (int.TryParse(value, out var num2))
					{
						blockConfig.HorizontalPadding = num2;
					}
				}
				else if (text3 == StringResolver.Lookup(-1098464647))
				{
					blockConfig.BorderRightStyle = ParseBorderStyle(value);
				}
				else if (text3 == StringResolver.Lookup(-1098464952))
				{
					if (int.TryParse(value, out var num5))
					{
						blockConfig.Height = num5;
					}
				}
				else if (text3 == StringResolver.Lookup(-1098464721))
				{
					Enum.TryParse<BorderType>(value, true, out var config);
					blockConfig.BorderType = config;
				}
				else if (text3 == StringResolver.Lookup(-1098464351))
				{
					if (int.TryParse(value, out var num4))
					{
						blockConfig.Column = num4;
					}
				}
				else if (text3 == StringResolver.Lookup(-1098463263))
				{
					// The overflow text is handed unchanged to
					// OverflowActionJsonConverter.ParseOverflowAction, and its result is stored as
					// it comes back.
					blockConfig.Overflow = OverflowActionJsonConverter.ParseOverflowAction(value);
				}
				else if (text3 == StringResolver.Lookup(-1098463242))
				{
					// bool.Parse throws a FormatException for anything other than true or false,
					// ignoring case, so a bad value stops parsing.
					blockConfig.IsClipped = bool.Parse(value);
				}
				else if (text3 == StringResolver.Lookup(-1098464291))
				{
					if (int.TryParse(value, out var num6))
					{
						blockConfig.BorderSize = num6;
					}
				}
				else if (text3 == StringResolver.Lookup(-1098464718))
				{
					Enum.TryParse<Color>(value, true, out var config2);
					blockConfig.BorderColor = config2;
				}
				else if (text3 == StringResolver.Lookup(-1098464753))
				{
					blockConfig.BorderBottomStyle = ParseBorderStyle(value);
				}
				else if (text3 == StringResolver.Lookup(-1098464671))
				{
					blockConfig.BorderLeftStyle = ParseBorderStyle(value);
				}
			}
		}
		return blockConfig;
	}

	/// <summary>
	/// Turns a border-style value into a BorderStyle. The result is a disabled style for one
	/// resolved keyword, null for blank input, and otherwise a size followed by an optional colour
	/// separated by a single space.
	/// </summary>
	private BorderStyle ParseBorderStyle(string a)
	{
		// The keyword check runs before the blank check and ignores case; on a match no size or
		// colour is read.
		if (StringResolver.Lookup(-1098463295).Equals(a, StringComparison.InvariantCultureIgnoreCase))
		{
			return new BorderStyle
			{
				Disable = true
			};
		}
		// Blank or whitespace-only input returns null, so callers assign null to the side style.
		if (string.IsNullOrWhiteSpace(a))
		{
			return null;
		}
		// Splitting on a single space means "2  X", with two spaces, has an empty second piece, so
		// no colour is read even if a third piece follows.
		string[] array = a.Split(' ');
		if (array.Length == 0)
		{
			return null;
		}
		BorderStyle borderStyle = new BorderStyle();
		// "3" alone sets BorderSize to 3 and leaves BorderColor at its default. A non-numeric
		// first piece leaves the size unset but still returns a non-null style.
		if (array.Length != 0 && !string.IsNullOrWhiteSpace(array[0]) && int.TryParse(array[0], out var result))
		{
			borderStyle.BorderSize = result;
		}
		// The colour is read only from the second piece, and any further pieces are ignored.
		if (array.Length > 1 && !string.IsNullOrWhiteSpace(array[1]) && Enum.TryParse<Color>(array[1], true, out var result2))
		{
			borderStyle.BorderColor = result2;
		}
		return borderStyle;
	}

	/// <summary>
	/// Builds a ContainerConfig with block margins and padding, column proportions, column count,
	/// container type and height synchronisation.
	/// </summary>
	internal ContainerConfig ParseContainer(string a)
	{
		ContainerConfig containerConfig = new ContainerConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num <= 0)
			{
				continue;
			}
			string text2 = text.Substring(0, num);
			string value = text.Substring(num + 1, text.Length - num - 1);
			string text3 = text2.ToLowerInvariant();
			if (text3 == StringResolver.Lookup(-1098463286))
			{
				if (int.TryParse(value, out var num2))
				{
					containerConfig.BlockBottomMargin = num2;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098463700))
			{
				// Proportions use their own key but the same dash-separated int.Parse scheme as
				// above, so "1-1-2" becomes [1, 1, 2] and an empty piece throws.
				containerConfig.Proportions = (from f in value.Replace(StringResolver.Lookup(-1098464779), string.Empty).Split('-')
					select int.Parse(f)).ToList();
			}
			else if (text3 == StringResolver.Lookup(-1098464494))
			{
				if (int.TryParse(value, out var num5))
				{
					containerConfig.ColumnsCount = num5;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098463738))
			{
				if (int.TryParse(value, out var num3))
				{
					containerConfig.BlockRightMargin = num3;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098463719))
			{
				if (int.TryParse(value, out var num4))
				{
					containerConfig.BlockTopPadding = num4;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098463631))
			{
				// ContainerType takes the enum default when the name is unknown.
				Enum.TryParse<ContainerTypeEnum>(value, true, out var config2);
				containerConfig.ContainerType = config2;
			}
			else if (text3 == StringResolver.Lookup(-1098463622))
			{
				if (bool.TryParse(value.ToLowerInvariant(), out var result))
				{
					containerConfig.SyncBlockHeight = result;
				}
			}
		}
		return containerConfig;
	}

	/// <summary>
	/// Builds a ContentConfig with colour, content type, alignment and font keys.
	/// </summary>
	internal ContentConfig ParseContent(string a)
	{
		ContentConfig contentConfig = new ContentConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098464272))
				{
					if (Enum.TryParse<Color>(text3, true, out var config))
					{
						contentConfig.Color = config;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464688))
				{
					// Here ContentType is parsed case-insensitively, unlike in ParseScoreAnswer,
					// ParseTableContent and ParseScoreHeader.
					if (Enum.TryParse<ContentType>(text3, true, out var contentType))
					{
						contentConfig.ContentType = contentType;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464595))
				{
					if (Enum.TryParse<AlignmentEnum>(text3, true, out var alignment))
					{
						contentConfig.Alignment = alignment;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464377))
				{
					contentConfig.FontFamily = text3;
				}
				else if (text4 == StringResolver.Lookup(-1098464367))
				{
					if (int.TryParse(text3, out var num2))
					{
						contentConfig.FontSize = num2;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464287))
				{
					contentConfig.FontStyle = ParseFontStyle(text3);
				}
			}
		}
		return contentConfig;
	}

	/// <summary>
	/// Builds a GridConfig with position, bubble, header, orientation, section and option counts,
	/// alignment, header border, margin and column keys.
	/// </summary>
	internal GridConfig ParseGrid(string a)
	{
		GridConfig grid = new GridConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num <= 0)
			{
				continue;
			}
			string text2 = text.Substring(0, num);
			string value = text.Substring(num + 1, text.Length - num - 1);
			string text3 = text2.ToLowerInvariant();
			// The literal "x" and "y" keys match after lowercasing, as in ParseCompositeGrid and
			// ParseBarcode.
			if (text3 == "x")
			{
				if (int.TryParse(value, out var num7))
				{
					grid.XPosition = num7;
				}
			}
			else if (text3 == "y")
			{
				if (int.TryParse(value, out var num8))
				{
					grid.YPosition = num8;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098457893))
			{
				if (Enum.TryParse<BubbleType>(value, true, out var config))
				{
					grid.BubbleType = config;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098457911))
			{
				if (Enum.TryParse<BubbleSize>(value, true, out var config4))
				{
					grid.BubbleSize = config4;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098464551))
			{
				// HeaderType, GridOrientation and GridAlignment are assigned even when the parse
				// fails; the integer and bubble keys are not.
				Enum.TryParse<GridHeaderTypeEnum>(value, true, out var config7);
				grid.HeaderType = config7;
			}
			else if (text3 == StringResolver.Lookup(-1098464561))
			{
				Enum.TryParse<Orientation>(value, true, out var config6);
				grid.GridOrientation = config6;
			}
			else if (text3 == StringResolver.Lookup(-1098463649))
			{
				if (int.TryParse(value, out var num3))
				{
					grid.SectionsCount = num3;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098463574))
			{
				if (int.TryParse(value, out var num10))
				{
					grid.OptionsCount = num10;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098464595))
			{
				Enum.TryParse<AlignmentEnum>(value, true, out var config2);
				grid.GridAlignment = config2;
			}
			else if (text3 == StringResolver.Lookup(-1098464962))
			{
				if (int.TryParse(value, out var num4))
				{
					grid.HeaderBorderSize = num4;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098465007))
			{
				Enum.TryParse<Color>(value, true, out var config3);
				grid.HeaderBorderColor = config3;
			}
			else if (text3 == StringResolver.Lookup(-1098464437))
			{
				if (int.TryParse(value, out var num5))
				{
					grid.VerticalMargin = num5;
				}
			}
			else if (text3 == StringResolver.Lookup(-1098464351))
			{
				if (int.TryParse(value, out var num11))
				{
					grid.Column = num11;
				}
			}
		}
		return grid;
	}

	/// <summary>
	/// Builds an ImageConfig with alignment, position and size keys.
	/// </summary>
	internal ImageConfig ParseImage(string a)
	{
		ImageConfig imageConfig = new ImageConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string text3 = text.Substring(num + 1, text.Length - num - 1);
				// The alignment is parsed from every entry's value before the key is inspected,
				// but it is only assigned in the alignment branch, where a failed parse gives the
				// enum default.
				Enum.TryParse<AlignmentEnum>(text3, true, out var config);
				string text4 = text2.ToLowerInvariant();
				if (text4 == StringResolver.Lookup(-1098464595))
				{
					imageConfig.ImageAlign = config;
				}
				else if (text4 == StringResolver.Lookup(-1098464539))
				{
					if (int.TryParse(text3, out var num6))
					{
						imageConfig.XPosition = num6;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464531))
				{
					if (int.TryParse(text3, out var num4))
					{
						imageConfig.YPosition = num4;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464952))
				{
					if (int.TryParse(text3, out var num7))
					{
						imageConfig.Height = num7;
					}
				}
				else if (text4 == StringResolver.Lookup(-1098464956))
				{
					if (int.TryParse(text3, out var num5))
					{
						imageConfig.Width = num5;
					}
				}
			}
		}
		return imageConfig;
	}

	/// <summary>
	/// Builds a ParagraphConfig from a paragraph-type key and a vertical-alignment key.
	/// </summary>
	internal ParagraphConfig ParseParagraph(string a)
	{
		ParagraphConfig paragraphConfig = new ParagraphConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < array.Length; i++)
		{
			int num = array[i].IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text = array[i].Substring(0, num);
				string value = array[i].Substring(num + 1, array[i].Length - num - 1);
				string text2 = text.ToLowerInvariant();
				if (!(text2 == StringResolver.Lookup(-1098463631)))
				{
					if (!(text2 == StringResolver.Lookup(-1098463610)))
					{
						continue;
					}
					if (Enum.TryParse<VerticalAlignment>(value, true, out var config))
					{
						paragraphConfig.VerticalAlignment = config;
					}
				}
				else
				{
					// ParagraphType falls back to the enum default on an unknown name, while
					// VerticalAlignment above keeps its prior value.
					Enum.TryParse<ParagraphTypeEnum>(value, true, out var config2);
					paragraphConfig.ParagraphType = config2;
				}
			}
		}
		return paragraphConfig;
	}

	/// <summary>
	/// Builds a TextConfig with colour, font family, size, style and alignment. Colour is tested
	/// first through nested negated comparisons.
	/// </summary>
	internal TextConfig ParseText(string a)
	{
		TextConfig textConfig = new TextConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string value = text.Substring(num + 1, text.Length - num - 1);
				string text3 = text2.ToLowerInvariant();
				if (!(text3 == StringResolver.Lookup(-1098464272)))
				{
					if (!(text3 == StringResolver.Lookup(-1098464377)))
					{
						if (!(text3 == StringResolver.Lookup(-1098464367)))
						{
							if (!(text3 == StringResolver.Lookup(-1098464287)))
							{
								if (!(text3 == StringResolver.Lookup(-1098464595)))
								{
									continue;
								}
								// TextAlignment receives the enum default when the value does not
								// parse.
								Enum.TryParse<AlignmentEnum>(value, true, out var config2);
								textConfig.TextAlignment = config2;
							}
							else
							{
								textConfig.FontStyle = ParseFontStyle(value);
							}
						}
						else if (int.TryParse(value, out var num4))
						{
							textConfig.FontSize = num4;
						}
					}
					else
					{
						textConfig.FontFamily = value;
					}
				}
				else if (Enum.TryParse<Color>(value, true, out var config))
				{
					textConfig.Color = config;
				}
			}
		}
		return textConfig;
	}

	/// <summary>
	/// Builds a WriteInConfig with adaptive and required flags, a hint, and colour and font keys.
	/// </summary>
	internal WriteInConfig ParseWriteIn(string a)
	{
		WriteInConfig writeInConfig = new WriteInConfig();
		a = a.Replace(StringResolver.Lookup(-1098459516), string.Empty);
		string[] array = a.Split(new string[]
		{
			StringResolver.Lookup(-1098460900),
			StringResolver.Lookup(-1098460825),
			StringResolver.Lookup(-1098460817)
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			int num = text.IndexOf(SymbolConstants.EqualsSign);
			if (num > 0)
			{
				string text2 = text.Substring(0, num);
				string s = text.Substring(num + 1, text.Length - num - 1);
				string text3 = text2.ToLowerInvariant();
				if (text3 == StringResolver.Lookup(-1098463587))
				{
					// Adaptive is changed only on a valid boolean; bool.TryParse already ignores
					// case, so no lowercasing is needed.
					if (bool.TryParse(s, out var result))
					{
						writeInConfig.Adaptive = result;
					}
				}
				else if (text3 == StringResolver.Lookup(-1098463518))
				{
					// Required uses bool.Parse and throws on anything other than a boolean, so a
					// bad value ends the parse.
					writeInConfig.Required = bool.Parse(s);
				}
				else if (text3 == StringResolver.Lookup(-1098463501))
				{
					// The hint keeps the raw text after the first equals sign.
					writeInConfig.Hint = s;
				}
				else if (text3 == StringResolver.Lookup(-1098464272))
				{
					if (Enum.TryParse<Color>(s, true, out var config))
					{
						writeInConfig.Color = config;
					}
				}
				else if (text3 == StringResolver.Lookup(-1098464377))
				{
					writeInConfig.FontFamily = s;
				}
				else if (text3 == StringResolver.Lookup(-1098464367))
				{
					if (int.TryParse(s, out var num4))
					{
						writeInConfig.FontSize = num4;
					}
				}
				else if (text3 == StringResolver.Lookup(-1098464287))
				{
					writeInConfig.FontStyle = ParseFontStyle(s);
				}
			}
		}
		return writeInConfig;
	}

	/// <summary>
	/// Shared by ParseGridValues and ParseCompositeGrid. It turns a parenthesised list into items:
	/// it applies three resolved substitutions, splits on parentheses, drops whitespace-only
	/// pieces, then applies two more substitutions to each item.
	/// </summary>
	private List<string> ParseValueList(string a)
	{
		// Unlike the inline splits in ParseAnswerSheet and ParseBubbleArray, whitespace-only
		// pieces between groups are removed here. The Where is deferred and runs when the loop
		// below enumerates it.
		IEnumerable<string> enumerable = a.Replace(StringResolver.Lookup(-1098463548), StringResolver.Lookup(-1098454601)).Replace(StringResolver.Lookup(-1098463537), StringResolver.Lookup(-1098463535))
			.Replace(StringResolver.Lookup(-1098463967), StringResolver.Lookup(-1098463960))
			.Split(new char[2] { '(', ')' })
			.Where((string item) => !string.IsNullOrWhiteSpace(item));
		List<string> list2 = new List<string>();
		foreach (string item in enumerable)
		{
			// Each item goes through its own two replacements after splitting, so these act only
			// inside an item, never across parentheses.
			list2.Add(item.Replace(StringResolver.Lookup(-1098463944), StringResolver.Lookup(-1098454601)).Replace(StringResolver.Lookup(-1098463986), string.Empty));
		}
		return list2;
	}

	/// <summary>
	/// Turns one style name, or a comma-separated list of names, into a single FontStyle by OR-ing
	/// the parsed values. Any piece that does not parse adds nothing.
	/// </summary>
	internal FontStyle ParseFontStyle(string a)
	{
		string[] array = a.Split(',');
		// With no comma the whole string is parsed at once; a failed parse returns the enum
		// default.
		if (array.Length == 0 || array.Length == 1)
		{
			Enum.TryParse<FontStyle>(a, true, out var result);
			return result;
		}
		// The first piece seeds the result; for "A,B" the result is A OR B when both parse.
		Enum.TryParse<FontStyle>(array[0], true, out var result2);
		for (int i = 1; i < array.Length; i++)
		{
			Enum.TryParse<FontStyle>(array[i], true, out var result3);
			// An unparsable piece yields the enum default (zero), so OR-ing it leaves the result
			// unchanged; "A,junk" returns just A.
			result2 |= result3;
		}
		return result2;
	}
}
