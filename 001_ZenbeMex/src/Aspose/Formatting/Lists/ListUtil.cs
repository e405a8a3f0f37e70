/*
 * Sets up single list levels as bullet or numbered levels, or resets a level to blank defaults.
 * The overloads that take a list find the level at levelIndex in its ListLevels and pass it to the
 * level-based overloads. The shorter numbered overloads fill in a start value of 1, template code
 * 12287 and a tab trailing character before they reach the full version. Each setter writes the
 * style, the format, the alignment, the indents and a restart level one below the index. It also
 * gives the level's paragraph properties a new list tab collection.
 */
using ZenbeMex;
using ZenbeMex.Lists;

namespace Aspose.Formatting.Lists
{
	internal static class ListUtil
	{
		/// <summary>
		/// Passes the level found at levelIndex to the level-based overload.
		/// </summary>
		internal static void SetBulletLevel(ZenbeMex.Lists.List list, int levelIndex, string fontName, string numberFormat, int tabPosition, int leftIndent, int hangingIndent)
		{
			Aspose.Formatting.Lists.ListUtil.SetBulletLevel(list.ListLevels[levelIndex], levelIndex, fontName, numberFormat, tabPosition, leftIndent, hangingIndent);
		}

		/// <summary>
		/// Bullet levels always end in a tab and always get a tab stop at tabPosition, unlike
		/// numbered levels, and they also take fontName as the level's run font.
		/// </summary>
		internal static void SetBulletLevel(ListLevel currentLevel, int levelIndex, string fontName, string numberFormat, int tabPosition, int leftIndent, int hangingIndent)
		{
			currentLevel.StartAt = 1;
			currentLevel.NumberStyle = NumberStyle.Bullet;
			currentLevel.NumberFormat = numberFormat;
			currentLevel.Alignment = ListLevelAlignment.Left;
			currentLevel.TrailingCharacter = ListTrailingCharacter.Tab;
			// The number position is stored as the negative hanging indent, so hangingIndent 360
			// gives a position of -360.
			currentLevel.SetNumberPosition(-hangingIndent);
			currentLevel.SetIsCustomized(true);
			currentLevel.SetTemplateCode(12287);
			// The restart level is tied to the level above, so levelIndex 2 restarts after level 1
			// and level 0 gets -1.
			currentLevel.RestartAfterLevel = levelIndex - 1;
			currentLevel.GetParagraphProperties().SetLeftIndent(leftIndent);
			currentLevel.GetParagraphProperties().SetHangingIndent(hangingIndent);
			// A new collection replaces any tab stops the level already had, and it is marked as
			// list tabs before it is attached.
			ZenbeMex.TabStopCollection tabStopCollection = new ZenbeMex.TabStopCollection();
			tabStopCollection.SetIsListTabs(true);
			currentLevel.GetParagraphProperties().SetTabStops(tabStopCollection);
			ZenbeMex.TabStop ts = new ZenbeMex.TabStop(tabPosition, TabAlignment.List, TabLeader.None);
			tabStopCollection.Add(ts);

			currentLevel.GetRunProperties().SetFontName(fontName);
		}

		internal static void SetNumberedLevel(ZenbeMex.Lists.List list, int levelIndex, NumberStyle numberStyle, string numberFormat, ListLevelAlignment alignment, int tabPosition, int leftIndent, int hangingIndent)
		{
			Aspose.Formatting.Lists.ListUtil.SetNumberedLevel(list, levelIndex, numberStyle, numberFormat, alignment, tabPosition, leftIndent, hangingIndent, 12287, ListTrailingCharacter.Tab);
		}

		internal static void SetNumberedLevel(ZenbeMex.Lists.List list, int levelIndex, NumberStyle numberStyle, string numberFormat, ListLevelAlignment alignment, int tabPosition, int leftIndent, int hangingIndent, int templateCode, ListTrailingCharacter trailingCharacter)
		{
			Aspose.Formatting.Lists.ListUtil.SetNumberedLevel(list.ListLevels[levelIndex], levelIndex, numberStyle, numberFormat, alignment, tabPosition, leftIndent, hangingIndent, templateCode, trailingCharacter);
		}

		internal static void SetNumberedLevel(ListLevel currentLevel, int levelIndex, NumberStyle numberStyle, string numberFormat, ListLevelAlignment alignment, int tabPosition, int leftIndent, int hangingIndent, int templateCode, ListTrailingCharacter trailingCharacter)
		{
			// Supplies a start value of 1 and keeps every other argument.
			Aspose.Formatting.Lists.ListUtil.SetNumberedLevel(currentLevel, levelIndex, 1, numberStyle, numberFormat, alignment, tabPosition, leftIndent, hangingIndent, templateCode, trailingCharacter);
		}

		/// <summary>
		/// This is the full setter that the other numbered overloads end in, and startAt is the
		/// only value here that no other overload sets directly.
		/// </summary>
		internal static void SetNumberedLevel(ListLevel currentLevel, int levelIndex, int startAt, NumberStyle numberStyle, string numberFormat, ListLevelAlignment alignment, int tabPosition, int leftIndent, int hangingIndent, int templateCode, ListTrailingCharacter trailingCharacter)
		{
			currentLevel.StartAt = startAt;
			currentLevel.NumberStyle = numberStyle;
			currentLevel.NumberFormat = numberFormat;
			currentLevel.Alignment = alignment;
			currentLevel.TrailingCharacter = trailingCharacter;

			currentLevel.SetNumberPosition(-hangingIndent);
			currentLevel.SetIsCustomized(true);
			currentLevel.SetTemplateCode(templateCode);
			currentLevel.RestartAfterLevel = levelIndex - 1;
			currentLevel.GetParagraphProperties().SetLeftIndent(leftIndent);
			currentLevel.GetParagraphProperties().SetHangingIndent(hangingIndent);
			ZenbeMex.TabStopCollection tabStopCollection = new ZenbeMex.TabStopCollection();
			tabStopCollection.SetIsListTabs(true);
			currentLevel.GetParagraphProperties().SetTabStops(tabStopCollection);
			// A tab stop is added only when a tab follows the number, and for any other trailing
			// character the list tab collection stays empty.
			if (trailingCharacter == ListTrailingCharacter.Tab)
			{
				ZenbeMex.TabStop ts = new ZenbeMex.TabStop(tabPosition, TabAlignment.List, TabLeader.None);
				tabStopCollection.Add(ts);
			}
		}

		/// <summary>
		/// Returns the level to blank defaults, with no numbering, start 0, no legal, legacy or
		/// picture-bullet settings, and a restart level one below the index.
		/// </summary>
		internal static void ResetLevel(ListLevel currentLevel, int levelIndex)
		{
			currentLevel.StartAt = 0;
			currentLevel.NumberStyle = NumberStyle.None;
			currentLevel.NumberFormat = string.Empty;
			currentLevel.Alignment = ListLevelAlignment.Left;
			currentLevel.TrailingCharacter = ListTrailingCharacter.Tab;
			currentLevel.IsLegal = false;
			currentLevel.SetNumberPosition(0);
			currentLevel.SetLegacySpace(0);
			currentLevel.SetIsCustomized(false);
			currentLevel.IsPictureBullet = false;
			currentLevel.SetIsLegacy(false);
			currentLevel.RestartAfterLevel = levelIndex - 1;
			// Clearing removes the fonts and indents written by earlier setter calls, so the tab
			// stops have to be attached after both clears.
			currentLevel.GetRunProperties().Clear();
			currentLevel.GetParagraphProperties().Clear();
			ZenbeMex.TabStopCollection tabStopCollection = new ZenbeMex.TabStopCollection();
			currentLevel.GetParagraphProperties().SetTabStops(tabStopCollection);
			// After a reset, the level still carries one list tab stop at the fixed position
			// 360.0.
			ZenbeMex.TabStop ts = new ZenbeMex.TabStop(360.0, TabAlignment.List, TabLeader.None);
			tabStopCollection.Add(ts);
		}
	}
}
