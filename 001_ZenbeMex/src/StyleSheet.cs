/*
 * Keeps a list of per-style options keyed by StyleIdentifier, along with sheet-level flags and
 * priorities, and can tell whether that list equals one of four built-in presets. The presets come
 * from ResetStandard, ResetLegacy, ConfigureForAllStyles and ConfigureForCompletelySameStyles.
 * Each of them clears mStyles and refills it through AddStyle, which builds a StyleOptions and
 * passes it to StoreStyle to be written under the integer value of its identifier. ResetStandard
 * and ResetLegacy finish by appending the shared block in ConfigureOtherOriginalStyles, which does
 * not clear, so it has to run after their Clear or its entries would be wiped. IsDefault builds a
 * throwaway sheet for each preset and compares only the style lists through HasSameStyles, while
 * MatchesStyle compares the sheet-level fields against one StyleOptions. DeepCopy gives the clone
 * its own list so the two sheets can be edited apart.
 */
using ZenbeMex;

internal sealed class StyleSheet
{
    /// <summary>
    /// Sheet-level flag that starts false and is changed by no reset. MatchesStyle pairs it with
    /// the options' GetIsSemiHidden.
    /// </summary>
    private bool mSemiHidden;

    /// <summary>
    /// Starts false and no preset changes it. MatchesStyle compares it with the options'
    /// GetIsQuickStyle, so any change to either side has to keep that pairing in mind.
    /// </summary>
    private bool mUnhideWhenUsed;

    /// <summary>
    /// The per-style entries, keyed by the int value of each StyleIdentifier. StoreStyle and the
    /// indexer reach it by key, while HasSameStyles, GetStyleAt and DeepCopy walk it by position,
    /// so both views of the list are relied on. DeepCopy replaces this reference in the clone,
    /// because MemberwiseClone alone would leave both sheets sharing one list.
    /// </summary>
    private IndexedList<StyleOptions> mStyles = new IndexedList<StyleOptions>();

    /// <summary>
    /// Starts true. ResetStandard sets it to false and ResetLegacy leaves it alone. MatchesStyle
    /// compares it with the options' GetIsLocked.
    /// </summary>
    private bool mQuickFormat = true;

    /// <summary>
    /// Starts at 99 and ResetStandard sets it to 0. MatchesStyle requires exact equality with
    /// GetPriority, so a freshly built sheet can match only options whose priority is 99.
    /// </summary>
    private int mPriority = 99;

    /// <summary>
    /// Starts true and ResetStandard sets it to false. MatchesStyle pairs it with the options'
    /// GetIsDefault.
    /// </summary>
    private bool mVisible = true;

    /// <summary>
    /// Only read and written through its own accessors here. No preset, comparison or copy step
    /// touches it apart from the field copy done by MemberwiseClone.
    /// </summary>
    private int mMaxPriority = 267;

    /// <summary>
    /// A new sheet has no style entries until a reset or StoreStyle fills it, so GetStyleCount
    /// returns 0 and IsDefault's count check compares 0 against each preset's count.
    /// </summary>
    public StyleSheet() { }

    /// <summary>
    /// Returns a sheet with the same flag and priority values and a separate style list, holding
    /// the Clone of each entry under the same key.
    /// </summary>
    internal StyleSheet DeepCopy()
    {
        // MemberwiseClone copies the bool and int fields by value but copies only the reference to
        // mStyles. The next line must therefore swap in a new list before anything is added;
        // without it, the loop would add into the very list it is iterating.
        var copy = (StyleSheet)MemberwiseClone();
        copy.mStyles = new IndexedList<StyleOptions>();
        // GetKeyAt and GetValueAt at the same index describe one entry, so each pass copies a key
        // together with its own options.
        for (int i = 0; i < mStyles.GetCount(); i++)
        {
            StyleOptions options = mStyles.GetValueAt(i);
            // Add takes the key from the source list, not from StoreStyle and the options'
            // GetStyleId, so the clone keeps exactly the keys the original had.
            copy.mStyles.Add(mStyles.GetKeyAt(i), options.Clone());
        }

        return copy;
    }

    /// <summary>
    /// Tests one StyleOptions against the sheet-level values, not against the entry stored for its
    /// identifier in mStyles. All five pairs must be equal: SemiHidden with GetIsSemiHidden,
    /// UnhideWhenUsed with GetIsQuickStyle, QuickFormat with GetIsLocked, Priority with GetPriority
    /// and Visible with GetIsDefault. mMaxPriority takes no part. Example: a new sheet holds false,
    /// false, true, 99, true, so an option matches only if it is not semi-hidden, not a quick
    /// style, locked, at priority 99 and default.
    /// </summary>
    public bool MatchesStyle(StyleOptions options)
    {
        // The && chain stops at the first unequal pair, so the getters after it are not called.
        return options.GetIsSemiHidden() == GetSemiHidden()
               && options.GetIsQuickStyle() == GetUnhideWhenUsed()
               && options.GetIsLocked() == GetQuickFormat()
               && options.GetPriority() == GetPriority()
               && options.GetIsDefault() == GetVisible();
    }

    /// <summary>
    /// Plain accessors with no checks. The setters accept any value, leave mStyles untouched and
    /// have no effect on IsDefault, which compares only the style lists.
    /// </summary>
    internal bool GetSemiHidden() { return mSemiHidden; }

    internal void SetSemiHidden(bool value) { mSemiHidden = value; }

    internal bool GetUnhideWhenUsed() { return mUnhideWhenUsed; }

    internal void SetUnhideWhenUsed(bool value) { mUnhideWhenUsed = value; }

    internal bool GetQuickFormat() { return mQuickFormat; }

    internal void SetQuickFormat(bool value) { mQuickFormat = value; }

    internal int GetPriority() { return mPriority; }

    /// <summary>
    /// No range check is made. A negative value or one above mMaxPriority is stored as given and
    /// compared exactly in MatchesStyle.
    /// </summary>
    internal void SetPriority(int value) { mPriority = value; }

    internal bool GetVisible() { return mVisible; }

    internal void SetVisible(bool value) { mVisible = value; }

    internal int GetMaxPriority() { return mMaxPriority; }

    /// <summary>
    /// The setter does not relate this value to mPriority or to any entry's priority, and nothing
    /// in the class keeps them in step.
    /// </summary>
    internal void SetMaxPriority(int value) { mMaxPriority = value; }
    /// <summary>
    /// True when the style list equals, entry by entry, at least one of four presets. The checks
    /// run in the order standard, legacy, all styles, completely same, and || stops at the first
    /// match. Each check allocates and fills a fresh sheet of up to more than two hundred entries,
    /// so a sheet that matches none builds all four. Sheet-level fields are not compared: a sheet
    /// after ResetStandard has mPriority 0 and one after ResetLegacy keeps whatever priority it
    /// had, yet both count as default.
    /// </summary>
    internal bool IsDefault()
    {
        return IsDefaultForStandard() ||
               IsDefaultForLegacy() ||
               IsDefaultForAllStyles() ||
               IsDefaultForCompletelySameStyles();
    }

    /// <summary>
    /// The reset also changes the temporary sheet's priority and two flags, but HasSameStyles never
    /// looks at those fields.
    /// </summary>
    private bool IsDefaultForStandard()
    {
        var defaultMode = new StyleSheet();
        defaultMode.ResetStandard();
        return HasSameStyles(defaultMode);
    }

    /// <summary>
    /// Only the temporary defaultMode is reset. This sheet's own list and fields are never modified
    /// by any of the four checks.
    /// </summary>
    private bool IsDefaultForLegacy()
    {
        var defaultMode = new StyleSheet();
        defaultMode.ResetLegacy();
        return HasSameStyles(defaultMode);
    }

    /// <summary>
    /// ConfigureForAllStyles is private and called only here, so its list exists in this class only
    /// as a comparison target.
    /// </summary>
    private bool IsDefaultForAllStyles()
    {
        var defaultMode = new StyleSheet();
        defaultMode.ConfigureForAllStyles();
        return HasSameStyles(defaultMode);
    }
    /// <summary>
    /// Like the all-styles check, this is the only caller of ConfigureForCompletelySameStyles,
    /// whose list serves only as a comparison target.
    /// </summary>
    private bool IsDefaultForCompletelySameStyles()
    {
        var defaultMode = new StyleSheet();
        defaultMode.ConfigureForCompletelySameStyles();
        return HasSameStyles(defaultMode);
    }

    /// <summary>
    /// Replaces the style list with the standard preset and sets three sheet-level fields.
    /// SemiHidden, UnhideWhenUsed and MaxPriority keep their values. The fifteen entries named here
    /// all get priority 0, then the shared block is appended.
    /// </summary>
    internal void ResetStandard()
    {
        // After these assignments, MatchesStyle accepts only options at priority 0 that are
        // neither locked nor default, besides agreeing with the unchanged SemiHidden and
        // UnhideWhenUsed.
        mPriority = 0;
        mQuickFormat = false;
        mVisible = false;
        // StoreStyle writes only to one key and removes nothing. Without this Clear, entries from
        // an earlier preset would stay in the list, change GetStyleCount and make HasSameStyles
        // fail on the count.
        mStyles.Clear();
        // AddStyle takes priority, semiHidden, unhideWhenUsed, quickFormat in that order. Normal
        // and Heading1 are therefore quick-format only, while Heading2 through Heading9 and
        // Caption have all three flags set.
        AddStyle(StyleIdentifier.Normal, 0, false, false, true);
        AddStyle(StyleIdentifier.Heading1, 0, false, false, true);
        AddStyle(StyleIdentifier.Heading2, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading3, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading4, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading5, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading6, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading7, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading8, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading9, 0, true, true, true);
        AddStyle(StyleIdentifier.Caption, 0, true, true, true);
        // Title, Subtitle, Strong and Emphasis follow the Normal pattern: priority 0, not
        // semi-hidden, not unhide-when-used, quick-format.
        AddStyle(StyleIdentifier.Title, 0, false, false, true);
        AddStyle(StyleIdentifier.Subtitle, 0, false, false, true);
        AddStyle(StyleIdentifier.Strong, 0, false, false, true);
        AddStyle(StyleIdentifier.Emphasis, 0, false, false, true);
        // Must come after the Clear and the entries above because it only appends. Its entries
        // carry their own priorities, from 1 to 99, not the 0 used above.
        ConfigureOtherOriginalStyles();
    }

    /// <summary>
    /// Rebuilds the list with the legacy preset but, unlike ResetStandard, leaves every sheet-level
    /// field as it was. A sheet reset here still carries its earlier priority and flags. Entries
    /// get individual priorities, such as 9 for each heading and 39 for each Toc level, before the
    /// shared block is appended.
    /// </summary>
    internal void ResetLegacy()
    {
        // Cleared for the same reason as in ResetStandard: StoreStyle never removes entries, and
        // leftovers would change the count that HasSameStyles checks first.
        mStyles.Clear();
        AddStyle(StyleIdentifier.Normal, 0, false, false, true);
        // Heading1 has priority 9 but, unlike Heading2 through Heading9, is neither semi-hidden
        // nor unhide-when-used.
        AddStyle(StyleIdentifier.Heading1, 9, false, false, true);
        AddStyle(StyleIdentifier.Heading2, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading3, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading4, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading5, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading6, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading7, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading8, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading9, 9, true, true, true);
        // Apart from DefaultParagraphFont and TableGrid, Toc1 through Toc9 are the only entries in
        // this method whose last argument is false, so they are the ones here that are not
        // quick-format.
        AddStyle(StyleIdentifier.Toc1, 39, true, true, false);
        AddStyle(StyleIdentifier.Toc2, 39, true, true, false);
        AddStyle(StyleIdentifier.Toc3, 39, true, true, false);
        AddStyle(StyleIdentifier.Toc4, 39, true, true, false);
        AddStyle(StyleIdentifier.Toc5, 39, true, true, false);
        AddStyle(StyleIdentifier.Toc6, 39, true, true, false);
        AddStyle(StyleIdentifier.Toc7, 39, true, true, false);
        AddStyle(StyleIdentifier.Toc8, 39, true, true, false);
        AddStyle(StyleIdentifier.Toc9, 39, true, true, false);
        // Caption 35, Title 10, Subtitle 11, Strong 22 and Emphasis 20 replace the uniform 0 that
        // ResetStandard gives these identifiers. Their flags are the same in both presets.
        AddStyle(StyleIdentifier.Caption, 35, true, true, true);
        AddStyle(StyleIdentifier.Title, 10, false, false, true);
        // DefaultParagraphFont, at priority 1, and TableGrid below are entries ResetStandard does
        // not add at all, so the two presets differ in which identifiers they hold as well as in
        // priorities.
        AddStyle(StyleIdentifier.DefaultParagraphFont, 1, true, true, false);
        AddStyle(StyleIdentifier.Subtitle, 11, false, false, true);
        AddStyle(StyleIdentifier.Strong, 22, false, false, true);
        AddStyle(StyleIdentifier.Emphasis, 20, false, false, true);
        // TableGrid is the last entry of this method's own, at priority 59 with all three flags
        // false.
        AddStyle(StyleIdentifier.TableGrid, 59, false, false, false);
        ConfigureOtherOriginalStyles();
    }

    /// <summary>
    /// Writes the options under the int value of their own GetStyleId. The identifier, not the
    /// order of calls, picks the key, and a second store for the same identifier writes to the same
    /// key instead of a new one.
    /// </summary>
    internal void StoreStyle(StyleOptions options)
    {
        // The enum's numeric value is the key, so StoreStyle and the indexer below must keep using
        // the same cast to find each other's entries.
        mStyles[(int)options.GetStyleId()] = options;
    }

    /// <summary>
    /// Lookup by identifier, with the same int cast as StoreStyle, so the key written and the key
    /// read agree.
    /// </summary>
    internal StyleOptions this[StyleIdentifier styleIdentifier] => mStyles[(int)styleIdentifier];
    
    /// <summary>
    /// Positional access, used together with GetStyleCount. HasSameStyles walks both sheets in step
    /// with these two calls.
    /// </summary>
    internal StyleOptions GetStyleAt(int index) { return mStyles.GetValueAt(index); }

    internal int GetStyleCount() { return mStyles.GetCount(); }

    /// <summary>
    /// Builds the all-styles comparison preset in one pass. Unlike the two resets, it does not call
    /// ConfigureOtherOriginalStyles and sets no sheet-level field. After the heading entries, most
    /// priorities step from 60 to 73 and wrap, then later follow a 46 to 52 cycle.
    /// </summary>
    private void ConfigureForAllStyles()
    {
        // Cleared first because the result must hold only this preset's entries for the count
        // check in HasSameStyles.
        mStyles.Clear();
        // Normal and Heading1 through Heading9 carry the same values as in ResetLegacy.
        AddStyle(StyleIdentifier.Normal, 0, false, false, true);
        AddStyle(StyleIdentifier.Heading1, 9, false, false, true);
        AddStyle(StyleIdentifier.Heading2, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading3, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading4, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading5, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading6, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading7, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading8, 9, true, true, true);
        AddStyle(StyleIdentifier.Heading9, 9, true, true, true);
        // Index1 through Index9 get priority 39, are semi-hidden and unhide-when-used, and are not
        // quick-format, the values ResetLegacy gives Toc1 through Toc9.
        AddStyle(StyleIdentifier.Index1, 39, true, true, false);
        AddStyle(StyleIdentifier.Index2, 39, true, true, false);
        AddStyle(StyleIdentifier.Index3, 39, true, true, false);
        AddStyle(StyleIdentifier.Index4, 39, true, true, false);
        AddStyle(StyleIdentifier.Index5, 39, true, true, false);
        AddStyle(StyleIdentifier.Index6, 39, true, true, false);
        AddStyle(StyleIdentifier.Index7, 39, true, true, false);
        AddStyle(StyleIdentifier.Index8, 39, true, true, false);
        AddStyle(StyleIdentifier.Index9, 39, true, true, false);
        // Toc1 through Toc9 each get their own values here, ranging from 1 to 99, instead of
        // ResetLegacy's single shared 39. HasSameStyles compares every entry, so changing any one
        // of them changes which sheets this preset accepts.
        AddStyle(StyleIdentifier.Toc1, 35, true, true, true);
        AddStyle(StyleIdentifier.Toc2, 10, false, false, true);
        AddStyle(StyleIdentifier.Toc3, 1, true, true, false);
        AddStyle(StyleIdentifier.Toc4, 11, false, false, true);
        AddStyle(StyleIdentifier.Toc5, 22, false, false, true);
        AddStyle(StyleIdentifier.Toc6, 20, false, false, true);
        AddStyle(StyleIdentifier.Toc7, 39, false, false, false);
        AddStyle(StyleIdentifier.Toc8, 99, true, false, false);
        AddStyle(StyleIdentifier.Toc9, 1, false, false, true);
        // From NormalIndent the priority rises by one per entry from 60 to 73 and then restarts at
        // 60. For example, NormalIndent is 60, FootnoteText 61, PageNumber 73, then
        // EndnoteReference 60 again. Entries in this run are semi-hidden and unhide-when-used but
        // not quick-format.
        AddStyle(StyleIdentifier.NormalIndent, 60, true, true, false);
        AddStyle(StyleIdentifier.FootnoteText, 61, true, true, false);
        AddStyle(StyleIdentifier.CommentText, 62, true, true, false);
        AddStyle(StyleIdentifier.Header, 63, true, true, false);
        AddStyle(StyleIdentifier.Footer, 64, true, true, false);
        AddStyle(StyleIdentifier.IndexHeading, 65, true, true, false);
        // Caption, Title, DefaultParagraphFont, Subtitle, Strong and Emphasis fall inside the 60
        // to 73 run here, so their values differ from both resets. Caption, for example, is 66,
        // semi-hidden and not quick-format, where both resets make it quick-format.
        AddStyle(StyleIdentifier.Caption, 66, true, true, false);
        AddStyle(StyleIdentifier.TableOfFigures, 67, true, true, false);
        AddStyle(StyleIdentifier.EnvelopeAddress, 68, true, true, false);
        AddStyle(StyleIdentifier.EnvelopeReturn, 69, true, true, false);
        AddStyle(StyleIdentifier.FootnoteReference, 70, true, true, false);
        AddStyle(StyleIdentifier.CommentReference, 71, true, true, false);
        AddStyle(StyleIdentifier.LineNumber, 72, true, true, false);
        AddStyle(StyleIdentifier.PageNumber, 73, true, true, false);
        AddStyle(StyleIdentifier.EndnoteReference, 60, true, true, false);
        AddStyle(StyleIdentifier.EndnoteText, 61, true, true, false);
        AddStyle(StyleIdentifier.TableOfAuthorities, 62, true, true, false);
        AddStyle(StyleIdentifier.Macro, 63, true, true, false);
        AddStyle(StyleIdentifier.ToaHeading, 64, true, true, false);
        AddStyle(StyleIdentifier.List, 65, true, true, false);
        // ListBullet, ListNumber, List2 and List3 break the run with 99, 34, 29 and 30. The run
        // resumes at List4 with 66, carrying on from List's 65 as if those four were not there.
        AddStyle(StyleIdentifier.ListBullet, 99, true, false, false);
        AddStyle(StyleIdentifier.ListNumber, 34, false, false, true);
        AddStyle(StyleIdentifier.List2, 29, false, false, true);
        AddStyle(StyleIdentifier.List3, 30, false, false, true);
        AddStyle(StyleIdentifier.List4, 66, true, true, false);
        AddStyle(StyleIdentifier.List5, 67, true, true, false);
        AddStyle(StyleIdentifier.ListBullet2, 68, true, true, false);
        AddStyle(StyleIdentifier.ListBullet3, 69, true, true, false);
        AddStyle(StyleIdentifier.ListBullet4, 70, true, true, false);
        AddStyle(StyleIdentifier.ListBullet5, 71, true, true, false);
        AddStyle(StyleIdentifier.ListNumber2, 72, true, true, false);
        AddStyle(StyleIdentifier.ListNumber3, 73, true, true, false);
        AddStyle(StyleIdentifier.ListNumber4, 60, true, true, false);
        AddStyle(StyleIdentifier.ListNumber5, 61, true, true, false);
        AddStyle(StyleIdentifier.Title, 62, true, true, false);
        AddStyle(StyleIdentifier.Closing, 63, true, true, false);
        AddStyle(StyleIdentifier.Signature, 64, true, true, false);
        AddStyle(StyleIdentifier.DefaultParagraphFont, 65, true, true, false);
        AddStyle(StyleIdentifier.BodyText, 66, true, true, false);
        AddStyle(StyleIdentifier.BodyTextInd, 67, true, true, false);
        AddStyle(StyleIdentifier.ListContinue, 68, true, true, false);
        AddStyle(StyleIdentifier.ListContinue2, 69, true, true, false);
        AddStyle(StyleIdentifier.ListContinue3, 70, true, true, false);
        AddStyle(StyleIdentifier.ListContinue4, 71, true, true, false);
        AddStyle(StyleIdentifier.ListContinue5, 72, true, true, false);
        AddStyle(StyleIdentifier.MessageHeader, 73, true, true, false);
        AddStyle(StyleIdentifier.Subtitle, 60, true, true, false);
        AddStyle(StyleIdentifier.Salutation, 61, true, true, false);
        AddStyle(StyleIdentifier.Date, 62, true, true, false);
        AddStyle(StyleIdentifier.BodyText1I, 63, true, true, false);
        AddStyle(StyleIdentifier.BodyText1I2, 64, true, true, false);
        AddStyle(StyleIdentifier.NoteHeading, 65, true, true, false);
        AddStyle(StyleIdentifier.BodyText2, 66, true, true, false);
        AddStyle(StyleIdentifier.BodyText3, 67, true, true, false);
        AddStyle(StyleIdentifier.BodyTextInd2, 68, true, true, false);
        AddStyle(StyleIdentifier.BodyTextInd3, 69, true, true, false);
        AddStyle(StyleIdentifier.BlockText, 70, true, true, false);
        AddStyle(StyleIdentifier.Hyperlink, 71, true, true, false);
        AddStyle(StyleIdentifier.FollowedHyperlink, 72, true, true, false);
        AddStyle(StyleIdentifier.Strong, 73, true, true, false);
        AddStyle(StyleIdentifier.Emphasis, 60, true, true, false);
        AddStyle(StyleIdentifier.DocumentMap, 61, true, true, false);
        AddStyle(StyleIdentifier.PlainText, 62, true, true, false);
        AddStyle(StyleIdentifier.EmailSignature, 63, true, true, false);
        AddStyle(StyleIdentifier.HtmlTopOfForm, 64, true, true, false);
        AddStyle(StyleIdentifier.HtmlBottomOfForm, 65, true, true, false);
        AddStyle(StyleIdentifier.NormalWeb, 66, true, true, false);
        AddStyle(StyleIdentifier.HtmlAcronym, 67, true, true, false);
        AddStyle(StyleIdentifier.HtmlAddress, 68, true, true, false);
        AddStyle(StyleIdentifier.HtmlCite, 69, true, true, false);
        AddStyle(StyleIdentifier.HtmlCode, 70, true, true, false);
        AddStyle(StyleIdentifier.HtmlDefinition, 71, true, true, false);
        AddStyle(StyleIdentifier.HtmlKeyboard, 72, true, true, false);
        AddStyle(StyleIdentifier.HtmlPreformatted, 73, true, true, false);
        AddStyle(StyleIdentifier.HtmlSample, 60, true, true, false);
        AddStyle(StyleIdentifier.HtmlTypewriter, 61, true, true, false);
        AddStyle(StyleIdentifier.HtmlVariable, 62, true, true, false);
        AddStyle(StyleIdentifier.TableNormal, 63, true, true, false);
        AddStyle(StyleIdentifier.CommentSubject, 64, true, true, false);
        AddStyle(StyleIdentifier.NoList, 65, true, true, false);
        AddStyle(StyleIdentifier.OutlineList1, 66, true, true, false);
        AddStyle(StyleIdentifier.OutlineList2, 67, true, true, false);
        AddStyle(StyleIdentifier.OutlineList3, 68, true, true, false);
        AddStyle(StyleIdentifier.TableSimple1, 69, true, true, false);
        AddStyle(StyleIdentifier.TableSimple2, 70, true, true, false);
        AddStyle(StyleIdentifier.TableSimple3, 71, true, true, false);
        AddStyle(StyleIdentifier.TableClassic1, 72, true, true, false);
        AddStyle(StyleIdentifier.TableClassic2, 73, true, true, false);
        AddStyle(StyleIdentifier.TableClassic3, 60, true, true, false);
        AddStyle(StyleIdentifier.TableClassic4, 61, true, true, false);
        AddStyle(StyleIdentifier.TableColorful1, 62, true, true, false);
        AddStyle(StyleIdentifier.TableColorful2, 63, true, true, false);
        AddStyle(StyleIdentifier.TableColorful3, 64, true, true, false);
        AddStyle(StyleIdentifier.TableColumns1, 65, true, true, false);
        AddStyle(StyleIdentifier.TableColumns2, 66, true, true, false);
        AddStyle(StyleIdentifier.TableColumns3, 67, true, true, false);
        AddStyle(StyleIdentifier.TableColumns4, 68, true, true, false);
        AddStyle(StyleIdentifier.TableColumns5, 69, true, true, false);
        AddStyle(StyleIdentifier.TableGrid1, 70, true, true, false);
        AddStyle(StyleIdentifier.TableGrid2, 71, true, true, false);
        AddStyle(StyleIdentifier.TableGrid3, 72, true, true, false);
        AddStyle(StyleIdentifier.TableGrid4, 73, true, true, false);
        // TableGrid5 through TableList3 leave the 60 to 73 run with priorities 19, 21, 31, 32, 33,
        // 37 and 39. The first five are quick-format and not semi-hidden.
        AddStyle(StyleIdentifier.TableGrid5, 19, false, false, true);
        AddStyle(StyleIdentifier.TableGrid6, 21, false, false, true);
        AddStyle(StyleIdentifier.TableGrid7, 31, false, false, true);
        AddStyle(StyleIdentifier.TableGrid8, 32, false, false, true);
        AddStyle(StyleIdentifier.TableList1, 33, false, false, true);
        AddStyle(StyleIdentifier.TableList2, 37, true, true, false);
        AddStyle(StyleIdentifier.TableList3, 39, true, true, true);
        // From TableList4 on, all three flags are false. Priorities go 41 to 45, then 40, then 46
        // to 52, and after that they repeat a 46 to 52 cycle to the end. TableWeb1 is 46,
        // PlaceholderText 52 and NoSpacing 46 again.
        AddStyle(StyleIdentifier.TableList4, 41, false, false, false);
        AddStyle(StyleIdentifier.TableList5, 42, false, false, false);
        AddStyle(StyleIdentifier.TableList6, 43, false, false, false);
        AddStyle(StyleIdentifier.TableList7, 44, false, false, false);
        AddStyle(StyleIdentifier.TableList8, 45, false, false, false);
        AddStyle(StyleIdentifier.Table3DEffects1, 40, false, false, false);
        AddStyle(StyleIdentifier.Table3DEffects2, 46, false, false, false);
        AddStyle(StyleIdentifier.Table3DEffects3, 47, false, false, false);
        AddStyle(StyleIdentifier.TableContemporary, 48, false, false, false);
        AddStyle(StyleIdentifier.TableElegant, 49, false, false, false);
        AddStyle(StyleIdentifier.TableProfessional, 50, false, false, false);
        AddStyle(StyleIdentifier.TableSubtle1, 51, false, false, false);
        AddStyle(StyleIdentifier.TableSubtle2, 52, false, false, false);
        AddStyle(StyleIdentifier.TableWeb1, 46, false, false, false);
        AddStyle(StyleIdentifier.TableWeb2, 47, false, false, false);
        AddStyle(StyleIdentifier.TableWeb3, 48, false, false, false);
        AddStyle(StyleIdentifier.BalloonText, 49, false, false, false);
        // TableGrid gets 50 here with all flags false, against 59 in ResetLegacy, so a
        // legacy-reset sheet cannot match this preset through that entry.
        AddStyle(StyleIdentifier.TableGrid, 50, false, false, false);
        AddStyle(StyleIdentifier.TableTheme, 51, false, false, false);
        AddStyle(StyleIdentifier.PlaceholderText, 52, false, false, false);
        AddStyle(StyleIdentifier.NoSpacing, 46, false, false, false);
        AddStyle(StyleIdentifier.LightShading, 47, false, false, false);
        AddStyle(StyleIdentifier.LightList, 48, false, false, false);
        AddStyle(StyleIdentifier.LightGrid, 49, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1, 50, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2, 51, false, false, false);
        AddStyle(StyleIdentifier.MediumList1, 52, false, false, false);
        AddStyle(StyleIdentifier.MediumList2, 46, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1, 47, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2, 48, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3, 49, false, false, false);
        AddStyle(StyleIdentifier.DarkList, 50, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShading, 51, false, false, false);
        AddStyle(StyleIdentifier.ColorfulList, 52, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGrid, 46, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent1, 47, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent1, 48, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent1, 49, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent1, 50, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent1, 51, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent1, 52, false, false, false);
        AddStyle(StyleIdentifier.Revision, 46, false, false, false);
        AddStyle(StyleIdentifier.ListParagraph, 47, false, false, false);
        AddStyle(StyleIdentifier.Quote, 48, false, false, false);
        AddStyle(StyleIdentifier.IntenseQuote, 49, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent1, 50, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent1, 51, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent1, 52, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent1, 46, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent1, 47, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent1, 48, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent1, 49, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent1, 50, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent2, 51, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent2, 52, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent2, 46, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent2, 47, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent2, 48, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent2, 49, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent2, 50, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent2, 51, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent2, 52, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent2, 46, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent2, 47, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent2, 48, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent2, 49, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent2, 50, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent3, 51, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent3, 52, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent3, 46, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent3, 47, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent3, 48, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent3, 49, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent3, 50, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent3, 51, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent3, 52, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent3, 46, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent3, 47, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent3, 48, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent3, 49, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent3, 50, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent4, 51, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent4, 52, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent4, 46, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent4, 47, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent4, 48, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent4, 49, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent4, 50, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent4, 51, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent4, 52, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent4, 46, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent4, 47, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent4, 48, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent4, 49, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent4, 50, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent5, 51, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent5, 52, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent5, 46, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent5, 47, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent5, 48, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent5, 49, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent5, 50, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent5, 51, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent5, 52, false, false, false);
    }

    /// <summary>
    /// Builds the fourth comparison preset. Its entries for ResetStandard's fifteen identifiers
    /// carry the same values, the other identifiers up to TableTheme sit at priority 0 with all
    /// flags false, and it ends with a copy of ConfigureOtherOriginalStyles written out inline.
    /// Like ConfigureForAllStyles, it touches no sheet-level field.
    /// </summary>
    private void ConfigureForCompletelySameStyles()
    {
        mStyles.Clear();
        // Normal and Heading1 through Heading9 repeat ResetStandard's values, all at priority 0.
        AddStyle(StyleIdentifier.Normal, 0, false, false, true);
        AddStyle(StyleIdentifier.Heading1, 0, false, false, true);
        AddStyle(StyleIdentifier.Heading2, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading3, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading4, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading5, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading6, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading7, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading8, 0, true, true, true);
        AddStyle(StyleIdentifier.Heading9, 0, true, true, true);
        // Between Index1 and TableTheme, every entry has priority 0 and all flags false except
        // Caption, Title, Subtitle, Strong and Emphasis, which keep the values ResetStandard gives
        // them.
        AddStyle(StyleIdentifier.Index1, 0, false, false, false);
        AddStyle(StyleIdentifier.Index2, 0, false, false, false);
        AddStyle(StyleIdentifier.Index3, 0, false, false, false);
        AddStyle(StyleIdentifier.Index4, 0, false, false, false);
        AddStyle(StyleIdentifier.Index5, 0, false, false, false);
        AddStyle(StyleIdentifier.Index6, 0, false, false, false);
        AddStyle(StyleIdentifier.Index7, 0, false, false, false);
        AddStyle(StyleIdentifier.Index8, 0, false, false, false);
        AddStyle(StyleIdentifier.Index9, 0, false, false, false);
        AddStyle(StyleIdentifier.Toc1, 0, false, false, false);
        AddStyle(StyleIdentifier.Toc2, 0, false, false, false);
        AddStyle(StyleIdentifier.Toc3, 0, false, false, false);
        AddStyle(StyleIdentifier.Toc4, 0, false, false, false);
        AddStyle(StyleIdentifier.Toc5, 0, false, false, false);
        AddStyle(StyleIdentifier.Toc6, 0, false, false, false);
        AddStyle(StyleIdentifier.Toc7, 0, false, false, false);
        AddStyle(StyleIdentifier.Toc8, 0, false, false, false);
        AddStyle(StyleIdentifier.Toc9, 0, false, false, false);
        AddStyle(StyleIdentifier.NormalIndent, 0, false, false, false);
        AddStyle(StyleIdentifier.FootnoteText, 0, false, false, false);
        AddStyle(StyleIdentifier.CommentText, 0, false, false, false);
        AddStyle(StyleIdentifier.Header, 0, false, false, false);
        AddStyle(StyleIdentifier.Footer, 0, false, false, false);
        AddStyle(StyleIdentifier.IndexHeading, 0, false, false, false);
        AddStyle(StyleIdentifier.Caption, 0, true, true, true);
        AddStyle(StyleIdentifier.TableOfFigures, 0, false, false, false);
        AddStyle(StyleIdentifier.EnvelopeAddress, 0, false, false, false);
        AddStyle(StyleIdentifier.EnvelopeReturn, 0, false, false, false);
        AddStyle(StyleIdentifier.FootnoteReference, 0, false, false, false);
        AddStyle(StyleIdentifier.CommentReference, 0, false, false, false);
        AddStyle(StyleIdentifier.LineNumber, 0, false, false, false);
        AddStyle(StyleIdentifier.PageNumber, 0, false, false, false);
        AddStyle(StyleIdentifier.EndnoteReference, 0, false, false, false);
        AddStyle(StyleIdentifier.EndnoteText, 0, false, false, false);
        AddStyle(StyleIdentifier.TableOfAuthorities, 0, false, false, false);
        AddStyle(StyleIdentifier.Macro, 0, false, false, false);
        AddStyle(StyleIdentifier.ToaHeading, 0, false, false, false);
        AddStyle(StyleIdentifier.List, 0, false, false, false);
        AddStyle(StyleIdentifier.ListBullet, 0, false, false, false);
        AddStyle(StyleIdentifier.ListNumber, 0, false, false, false);
        AddStyle(StyleIdentifier.List2, 0, false, false, false);
        AddStyle(StyleIdentifier.List3, 0, false, false, false);
        AddStyle(StyleIdentifier.List4, 0, false, false, false);
        AddStyle(StyleIdentifier.List5, 0, false, false, false);
        AddStyle(StyleIdentifier.ListBullet2, 0, false, false, false);
        AddStyle(StyleIdentifier.ListBullet3, 0, false, false, false);
        AddStyle(StyleIdentifier.ListBullet4, 0, false, false, false);
        AddStyle(StyleIdentifier.ListBullet5, 0, false, false, false);
        AddStyle(StyleIdentifier.ListNumber2, 0, false, false, false);
        AddStyle(StyleIdentifier.ListNumber3, 0, false, false, false);
        AddStyle(StyleIdentifier.ListNumber4, 0, false, false, false);
        AddStyle(StyleIdentifier.ListNumber5, 0, false, false, false);
        AddStyle(StyleIdentifier.Title, 0, false, false, true);
        AddStyle(StyleIdentifier.Closing, 0, false, false, false);
        AddStyle(StyleIdentifier.Signature, 0, false, false, false);
        AddStyle(StyleIdentifier.DefaultParagraphFont, 0, false, false, false);
        AddStyle(StyleIdentifier.BodyText, 0, false, false, false);
        AddStyle(StyleIdentifier.BodyTextInd, 0, false, false, false);
        AddStyle(StyleIdentifier.ListContinue, 0, false, false, false);
        AddStyle(StyleIdentifier.ListContinue2, 0, false, false, false);
        AddStyle(StyleIdentifier.ListContinue3, 0, false, false, false);
        AddStyle(StyleIdentifier.ListContinue4, 0, false, false, false);
        AddStyle(StyleIdentifier.ListContinue5, 0, false, false, false);
        AddStyle(StyleIdentifier.MessageHeader, 0, false, false, false);
        AddStyle(StyleIdentifier.Subtitle, 0, false, false, true);
        AddStyle(StyleIdentifier.Salutation, 0, false, false, false);
        AddStyle(StyleIdentifier.Date, 0, false, false, false);
        AddStyle(StyleIdentifier.BodyText1I, 0, false, false, false);
        AddStyle(StyleIdentifier.BodyText1I2, 0, false, false, false);
        AddStyle(StyleIdentifier.NoteHeading, 0, false, false, false);
        AddStyle(StyleIdentifier.BodyText2, 0, false, false, false);
        AddStyle(StyleIdentifier.BodyText3, 0, false, false, false);
        AddStyle(StyleIdentifier.BodyTextInd2, 0, false, false, false);
        AddStyle(StyleIdentifier.BodyTextInd3, 0, false, false, false);
        AddStyle(StyleIdentifier.BlockText, 0, false, false, false);
        AddStyle(StyleIdentifier.Hyperlink, 0, false, false, false);
        AddStyle(StyleIdentifier.FollowedHyperlink, 0, false, false, false);
        AddStyle(StyleIdentifier.Strong, 0, false, false, true);
        AddStyle(StyleIdentifier.Emphasis, 0, false, false, true);
        AddStyle(StyleIdentifier.DocumentMap, 0, false, false, false);
        AddStyle(StyleIdentifier.PlainText, 0, false, false, false);
        AddStyle(StyleIdentifier.EmailSignature, 0, false, false, false);
        AddStyle(StyleIdentifier.HtmlTopOfForm, 0, false, false, false);
        AddStyle(StyleIdentifier.HtmlBottomOfForm, 0, false, false, false);
        AddStyle(StyleIdentifier.NormalWeb, 0, false, false, false);
        AddStyle(StyleIdentifier.HtmlAcronym, 0, false, false, false);
        AddStyle(StyleIdentifier.HtmlAddress, 0, false, false, false);
        AddStyle(StyleIdentifier.HtmlCite, 0, false, false, false);
        AddStyle(StyleIdentifier.HtmlCode, 0, false, false, false);
        AddStyle(StyleIdentifier.HtmlDefinition, 0, false, false, false);
        AddStyle(StyleIdentifier.HtmlKeyboard, 0, false, false, false);
        AddStyle(StyleIdentifier.HtmlPreformatted, 0, false, false, false);
        AddStyle(StyleIdentifier.HtmlSample, 0, false, false, false);
        AddStyle(StyleIdentifier.HtmlTypewriter, 0, false, false, false);
        AddStyle(StyleIdentifier.HtmlVariable, 0, false, false, false);
        AddStyle(StyleIdentifier.TableNormal, 0, false, false, false);
        AddStyle(StyleIdentifier.CommentSubject, 0, false, false, false);
        AddStyle(StyleIdentifier.NoList, 0, false, false, false);
        AddStyle(StyleIdentifier.OutlineList1, 0, false, false, false);
        AddStyle(StyleIdentifier.OutlineList2, 0, false, false, false);
        AddStyle(StyleIdentifier.OutlineList3, 0, false, false, false);
        AddStyle(StyleIdentifier.TableSimple1, 0, false, false, false);
        AddStyle(StyleIdentifier.TableSimple2, 0, false, false, false);
        AddStyle(StyleIdentifier.TableSimple3, 0, false, false, false);
        AddStyle(StyleIdentifier.TableClassic1, 0, false, false, false);
        AddStyle(StyleIdentifier.TableClassic2, 0, false, false, false);
        AddStyle(StyleIdentifier.TableClassic3, 0, false, false, false);
        AddStyle(StyleIdentifier.TableClassic4, 0, false, false, false);
        AddStyle(StyleIdentifier.TableColorful1, 0, false, false, false);
        AddStyle(StyleIdentifier.TableColorful2, 0, false, false, false);
        AddStyle(StyleIdentifier.TableColorful3, 0, false, false, false);
        AddStyle(StyleIdentifier.TableColumns1, 0, false, false, false);
        AddStyle(StyleIdentifier.TableColumns2, 0, false, false, false);
        AddStyle(StyleIdentifier.TableColumns3, 0, false, false, false);
        AddStyle(StyleIdentifier.TableColumns4, 0, false, false, false);
        AddStyle(StyleIdentifier.TableColumns5, 0, false, false, false);
        AddStyle(StyleIdentifier.TableGrid1, 0, false, false, false);
        AddStyle(StyleIdentifier.TableGrid2, 0, false, false, false);
        AddStyle(StyleIdentifier.TableGrid3, 0, false, false, false);
        AddStyle(StyleIdentifier.TableGrid4, 0, false, false, false);
        AddStyle(StyleIdentifier.TableGrid5, 0, false, false, false);
        AddStyle(StyleIdentifier.TableGrid6, 0, false, false, false);
        AddStyle(StyleIdentifier.TableGrid7, 0, false, false, false);
        AddStyle(StyleIdentifier.TableGrid8, 0, false, false, false);
        AddStyle(StyleIdentifier.TableList1, 0, false, false, false);
        AddStyle(StyleIdentifier.TableList2, 0, false, false, false);
        AddStyle(StyleIdentifier.TableList3, 0, false, false, false);
        AddStyle(StyleIdentifier.TableList4, 0, false, false, false);
        AddStyle(StyleIdentifier.TableList5, 0, false, false, false);
        AddStyle(StyleIdentifier.TableList6, 0, false, false, false);
        AddStyle(StyleIdentifier.TableList7, 0, false, false, false);
        AddStyle(StyleIdentifier.TableList8, 0, false, false, false);
        AddStyle(StyleIdentifier.Table3DEffects1, 0, false, false, false);
        AddStyle(StyleIdentifier.Table3DEffects2, 0, false, false, false);
        AddStyle(StyleIdentifier.Table3DEffects3, 0, false, false, false);
        AddStyle(StyleIdentifier.TableContemporary, 0, false, false, false);
        AddStyle(StyleIdentifier.TableElegant, 0, false, false, false);
        AddStyle(StyleIdentifier.TableProfessional, 0, false, false, false);
        AddStyle(StyleIdentifier.TableSubtle1, 0, false, false, false);
        AddStyle(StyleIdentifier.TableSubtle2, 0, false, false, false);
        AddStyle(StyleIdentifier.TableWeb1, 0, false, false, false);
        AddStyle(StyleIdentifier.TableWeb2, 0, false, false, false);
        AddStyle(StyleIdentifier.TableWeb3, 0, false, false, false);
        AddStyle(StyleIdentifier.BalloonText, 0, false, false, false);
        AddStyle(StyleIdentifier.TableGrid, 0, false, false, false);
        AddStyle(StyleIdentifier.TableTheme, 0, false, false, false);
        // From here to the end, the entries match ConfigureOtherOriginalStyles entry for entry, in
        // the same order and with the same values. A change to that shared block needs the same
        // change here for the two presets to stay aligned.
        AddStyle(StyleIdentifier.PlaceholderText, 99, true, false, false);
        AddStyle(StyleIdentifier.NoSpacing, 1, false, false, true);
        AddStyle(StyleIdentifier.LightShading, 60, false, false, false);
        AddStyle(StyleIdentifier.LightList, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGrid, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1, 65, false, false, false);
        AddStyle(StyleIdentifier.MediumList2, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkList, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShading, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulList, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGrid, 73, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent1, 60, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent1, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent1, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent1, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent1, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent1, 65, false, false, false);
        AddStyle(StyleIdentifier.Revision, 99, true, false, false);
        AddStyle(StyleIdentifier.ListParagraph, 34, false, false, true);
        AddStyle(StyleIdentifier.Quote, 29, false, false, true);
        AddStyle(StyleIdentifier.IntenseQuote, 30, false, false, true);
        AddStyle(StyleIdentifier.MediumList2Accent1, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent1, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent1, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent1, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent1, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent1, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent1, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent1, 73, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent2, 60, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent2, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent2, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent2, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent2, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent2, 65, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent2, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent2, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent2, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent2, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent2, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent2, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent2, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent2, 73, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent3, 60, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent3, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent3, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent3, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent3, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent3, 65, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent3, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent3, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent3, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent3, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent3, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent3, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent3, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent3, 73, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent4, 60, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent4, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent4, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent4, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent4, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent4, 65, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent4, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent4, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent4, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent4, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent4, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent4, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent4, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent4, 73, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent5, 60, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent5, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent5, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent5, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent5, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent5, 65, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent5, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent5, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent5, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent5, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent5, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent5, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent5, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent5, 73, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent6, 60, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent6, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent6, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent6, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent6, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent6, 65, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent6, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent6, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent6, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent6, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent6, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent6, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent6, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent6, 73, false, false, false);
        AddStyle(StyleIdentifier.SubtleEmphasis, 19, false, false, true);
        AddStyle(StyleIdentifier.IntenseEmphasis, 21, false, false, true);
        AddStyle(StyleIdentifier.SubtleReference, 31, false, false, true);
        AddStyle(StyleIdentifier.IntenseReference, 32, false, false, true);
        AddStyle(StyleIdentifier.BookTitle, 33, false, false, true);
        AddStyle(StyleIdentifier.Bibliography, 37, true, true, false);
        AddStyle(StyleIdentifier.TocHeading, 39, true, true, true);
    }
    /// <summary>
    /// Appends the block shared by both resets without clearing, so the final list depends on what
    /// the caller stored before. ResetStandard and ResetLegacy call it only after their own
    /// entries. Most entries here are table styles with every flag false; the rest carry their own
    /// priorities and flags.
    /// </summary>
    private void ConfigureOtherOriginalStyles()
    {
        // PlaceholderText and Revision below are the entries at priority 99 that are semi-hidden
        // but not unhide-when-used. NoSpacing, at priority 1, is quick-format.
        AddStyle(StyleIdentifier.PlaceholderText, 99, true, false, false);
        AddStyle(StyleIdentifier.NoSpacing, 1, false, false, true);
        // Each run of fourteen table styles, from LightShading to ColorfulGrid and then again for
        // each accent, takes priorities 60 to 73 in order. For example, LightGridAccent3 is 62 and
        // DarkListAccent3 is 70.
        AddStyle(StyleIdentifier.LightShading, 60, false, false, false);
        AddStyle(StyleIdentifier.LightList, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGrid, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1, 65, false, false, false);
        AddStyle(StyleIdentifier.MediumList2, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkList, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShading, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulList, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGrid, 73, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent1, 60, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent1, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent1, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent1, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent1, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent1, 65, false, false, false);
        // Revision, ListParagraph, Quote and IntenseQuote sit inside the Accent1 run, between
        // MediumList1Accent1 at 65 and MediumList2Accent1 at 66, and the run's numbering carries
        // on around them.
        AddStyle(StyleIdentifier.Revision, 99, true, false, false);
        AddStyle(StyleIdentifier.ListParagraph, 34, false, false, true);
        AddStyle(StyleIdentifier.Quote, 29, false, false, true);
        AddStyle(StyleIdentifier.IntenseQuote, 30, false, false, true);
        AddStyle(StyleIdentifier.MediumList2Accent1, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent1, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent1, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent1, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent1, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent1, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent1, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent1, 73, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent2, 60, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent2, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent2, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent2, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent2, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent2, 65, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent2, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent2, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent2, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent2, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent2, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent2, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent2, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent2, 73, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent3, 60, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent3, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent3, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent3, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent3, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent3, 65, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent3, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent3, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent3, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent3, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent3, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent3, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent3, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent3, 73, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent4, 60, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent4, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent4, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent4, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent4, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent4, 65, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent4, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent4, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent4, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent4, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent4, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent4, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent4, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent4, 73, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent5, 60, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent5, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent5, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent5, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent5, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent5, 65, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent5, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent5, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent5, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent5, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent5, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent5, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent5, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent5, 73, false, false, false);
        AddStyle(StyleIdentifier.LightShadingAccent6, 60, false, false, false);
        AddStyle(StyleIdentifier.LightListAccent6, 61, false, false, false);
        AddStyle(StyleIdentifier.LightGridAccent6, 62, false, false, false);
        AddStyle(StyleIdentifier.MediumShading1Accent6, 63, false, false, false);
        AddStyle(StyleIdentifier.MediumShading2Accent6, 64, false, false, false);
        AddStyle(StyleIdentifier.MediumList1Accent6, 65, false, false, false);
        AddStyle(StyleIdentifier.MediumList2Accent6, 66, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid1Accent6, 67, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid2Accent6, 68, false, false, false);
        AddStyle(StyleIdentifier.MediumGrid3Accent6, 69, false, false, false);
        AddStyle(StyleIdentifier.DarkListAccent6, 70, false, false, false);
        AddStyle(StyleIdentifier.ColorfulShadingAccent6, 71, false, false, false);
        AddStyle(StyleIdentifier.ColorfulListAccent6, 72, false, false, false);
        AddStyle(StyleIdentifier.ColorfulGridAccent6, 73, false, false, false);
        // The closing entries leave the cycle. SubtleEmphasis through BookTitle are quick-format
        // at 19, 21, 31, 32 and 33, Bibliography is semi-hidden and unhide-when-used at 37, and
        // TocHeading has every flag set at 39.
        AddStyle(StyleIdentifier.SubtleEmphasis, 19, false, false, true);
        AddStyle(StyleIdentifier.IntenseEmphasis, 21, false, false, true);
        AddStyle(StyleIdentifier.SubtleReference, 31, false, false, true);
        AddStyle(StyleIdentifier.IntenseReference, 32, false, false, true);
        AddStyle(StyleIdentifier.BookTitle, 33, false, false, true);
        AddStyle(StyleIdentifier.Bibliography, 37, true, true, false);
        AddStyle(StyleIdentifier.TocHeading, 39, true, true, true);
    }
    /// <summary>
    /// Compares only the style lists. It checks the counts first, then each pair of entries at the
    /// same position, calling SameOptionsAs on the other sheet's entry with this sheet's entry as
    /// argument. Two empty lists compare equal. Because matching is by position, equal options that
    /// sit at different positions compare unequal.
    /// </summary>
    private bool HasSameStyles(StyleSheet other)
    {
        // The loop runs up to this sheet's count, so checking the counts first keeps
        // other.GetStyleAt(i) within the other list's range.
        if (other.GetStyleCount() != GetStyleCount())
        {
            return false;
        }

        for (int i = 0; i < GetStyleCount(); i++)
        {
            // Returns at the first differing pair, so the entries after it are not compared.
            if (!other.GetStyleAt(i).SameOptionsAs(GetStyleAt(i)))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Passes its arguments to StyleOptions in a different order than it receives them: identifier,
    /// a constant false, quickFormat, semiHidden, priority, unhideWhenUsed. Every preset entry goes
    /// through here, so reordering either side changes all presets at once and changes which sheets
    /// IsDefault accepts.
    /// </summary>
    private void AddStyle(StyleIdentifier styleIdentifier, int priority, bool semiHidden, bool unhideWhenUsed, bool quickFormat)
    {
        // The second constructor argument is always false for entries built here, so stored
        // options with it set can never equal a preset entry if SameOptionsAs compares it.
        StoreStyle(new StyleOptions(styleIdentifier, false, quickFormat, semiHidden, priority, unhideWhenUsed));
    }
}
