/*
 * Fills list levels with fixed bullet or numbered settings, or resets one level to a blank state.
 * Each setter writes the start, style, format, alignment and trailing character, then the hanging
 * indent and restart rule. It then builds a fresh tab-stop collection, attaches it to the level's
 * na() object and adds one list tab. SetNumberedLevel looks up the level by index and hands off to
 * SetLevel, and its short overload supplies code 12287 and a Tab trailer.
 */
using ZenbeMex;
using ZenbeMex.Lists;

internal static class ListLevelSetup
{
    /// <summary>
    /// levelIndex must be a valid index into list.ListLevels, and the same index also sets the
    /// restart rule below.
    /// </summary>
    internal static void SetBulletLevel(List list, int levelIndex, string fontName, string numberFormat, int tabPosition, int leftIndent, int hangingIndent)
    {
        ListLevel listLevel = list.ListLevels[levelIndex];
        listLevel.StartAt = 1;
        listLevel.NumberStyle = NumberStyle.Bullet;
        listLevel.NumberFormat = numberFormat;
        listLevel.Alignment = ListLevelAlignment.Left;
        listLevel.TrailingCharacter = ListTrailingCharacter.Tab;
        // K receives the hanging indent negated, so a hanging indent of 360 gives -360.
        listLevel.K(-hangingIndent);
        listLevel.ga(value: true);
        listLevel.I(12287);
        // The restart level is one less than the level's index, so level 0 gets -1 and level 3
        // gets 2.
        listLevel.RestartAfterLevel = levelIndex - 1;
        listLevel.na().H(leftIndent);
        listLevel.na().I(hangingIndent);
        // The collection is attached before the tab is added, so the Add below lands in the
        // collection the level already holds.
        TabStopCollection tabStopCollection = new TabStopCollection();
        tabStopCollection.g(value: true);
        listLevel.na().Wa(tabStopCollection);
        TabStop value = new TabStop(tabPosition, TabAlignment.List, TabLeader.None);
        tabStopCollection.Add(value);
        listLevel.oa().pb(fontName);
    }

    internal static void SetNumberedLevel(List list, int levelIndex, NumberStyle numberStyle, string numberFormat, ListLevelAlignment alignment, int tabPosition, int leftIndent, int hangingIndent)
    {
        // Supplies 12287, the same code SetBulletLevel passes, and a Tab trailer.
        SetNumberedLevel(list, levelIndex, numberStyle, numberFormat, alignment, tabPosition, leftIndent, hangingIndent, 12287, ListTrailingCharacter.Tab);
    }

    internal static void SetNumberedLevel(List list, int levelIndex, NumberStyle numberStyle, string numberFormat, ListLevelAlignment alignment, int tabPosition, int leftIndent, int hangingIndent, int templateCode, ListTrailingCharacter trailingCharacter)
    {
        SetLevel(list.ListLevels[levelIndex], levelIndex, numberStyle, numberFormat, alignment, tabPosition, leftIndent, hangingIndent, templateCode, trailingCharacter);
    }

    internal static void SetLevel(ListLevel level, int levelIndex, NumberStyle numberStyle, string numberFormat, ListLevelAlignment alignment, int tabPosition, int leftIndent, int hangingIndent, int templateCode, ListTrailingCharacter trailingCharacter)
    {
        level.StartAt = 1;
        level.NumberStyle = numberStyle;
        level.NumberFormat = numberFormat;
        level.Alignment = alignment;
        level.TrailingCharacter = trailingCharacter;
        level.K(-hangingIndent);
        level.ga(value: true);
        level.I(templateCode);
        level.RestartAfterLevel = levelIndex - 1;
        level.na().H(leftIndent);
        level.na().I(hangingIndent);
        TabStopCollection tabStopCollection = new TabStopCollection();
        tabStopCollection.g(value: true);
        level.na().Wa(tabStopCollection);
        // Only a Tab trailer gets a tab stop; with any other trailer the collection stays empty
        // and tabPosition is ignored.
        if (trailingCharacter == ListTrailingCharacter.Tab)
        {
            TabStop value = new TabStop(tabPosition, TabAlignment.List, TabLeader.None);
            tabStopCollection.Add(value);
        }
    }

    /// <summary>
    /// Returns a level to blank values: start 0, no number style, empty format, and zero or false
    /// for the K, L, ga, a and ha settings.
    /// </summary>
    internal static void ResetLevel(ListLevel level, int levelIndex)
    {
        level.StartAt = 0;
        level.NumberStyle = NumberStyle.None;
        level.NumberFormat = string.Empty;
        level.Alignment = ListLevelAlignment.Left;
        level.TrailingCharacter = ListTrailingCharacter.Tab;
        level.IsLegal = false;
        level.K(0);
        level.L(0);
        level.ga(value: false);
        level.a = false;
        level.ha(value: false);
        // A reset level keeps the restart rule tied to its index, so index 2 still restarts after
        // level 1.
        level.RestartAfterLevel = levelIndex - 1;
        level.oa().Df1RIg();
        level.na().Df1RIg();
        // Unlike the setters, this does not call g(true) on the new collection, and it adds a
        // fixed tab at 360 whatever the arguments.
        TabStopCollection tabStopCollection = new TabStopCollection();
        level.na().Wa(tabStopCollection);
        TabStop value = new TabStop(360, TabAlignment.List, TabLeader.None);
        tabStopCollection.Add(value);
    }
}
