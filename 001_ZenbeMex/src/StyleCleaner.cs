/*
 * Marks styles, lists and list definitions as used by collecting their ids into three sets, then
 * removes, merges and renumbers according to CleanupOptions. GetUsedStyles from the base class
 * starts the marking, and the MarkUsedIn overrides add ids. AddStyle and AddListId call each
 * other, so base styles, next styles, list styles and list definitions are marked too. Options can
 * mark extra styles before list ids are gathered from styles. Removal, merging, id remapping and
 * theme fonts then follow in that order.
 */
using System;

using ZenbeMex;
using ZenbeMex.Lists;

/// <summary>
/// Removes unused styles and lists from a document.
/// </summary>
internal sealed class StyleCleaner : StyleVisitorBase
{
    private StyleCleaner(CleanupOptions options)
    {
        mOptions = options;
    }

    /// <summary>
    /// Removes all unused lists and styles from this document.
    /// </summary>
    internal static void Cleanup(DocumentBase doc, CleanupOptions options)
    {
        StyleCleaner col = new StyleCleaner(options);
        col.Cleanup(doc);
    }

    protected override void MarkUsedInSection(FontProperties props)
    {
        AddStyle(props.GetStyleIndex());
    }

    protected override void MarkUsedInRun(ParagraphFormatData2 data)
    {
        AddStyle(data.GetDepth());

        // A list id of 0 means no list, so nothing is marked.
        if (data.GetListId() != 0)
        {
            AddListId(data.GetListId());
        }
    }

    protected override void MarkUsedInParagraph(TableProperties props)
    {
        AddStyle(props.GetIndent());
    }

    protected override void MarkUsedInStylePair(DocumentSettingsState state)
    {
        Style style = mDoc.Styles.GetStyle(state.CharacterSpacingControl, false);
        if (style != null)
            AddStyle(style.GetStyleIndex());

        style = mDoc.Styles.GetStyle(state.SecondaryStyleId, false);
        if (style != null)
            AddStyle(style.GetStyleIndex());
    }

    private void Cleanup(DocumentBase doc)
    {
        mDoc = doc;
        GetUsedStyles(doc);

        // When built-in styles are not to be removed, all of them are marked as used.
        if (!mOptions.UnusedBuiltinStyles)
            AddAllBuiltInStyleIds();

        // With unused-style removal off, every style is marked, which also marks the lists and
        // base styles those styles reference.
        if (!mOptions.UnusedStyles)
        {
            foreach (Style style in doc.Styles)
            {
                AddStyle(style.GetStyleIndex());
            }
        }

        // Runs after all style marking because it marks lists whose own style was marked; running
        // it earlier would miss styles marked afterwards.
        AddUsedListIds();

        if (mOptions.UnusedLists)
        {
            // Lists are removed before definitions, and a definition is kept only if its id is in
            // mListDefIdCol.
            RemoveUnusedLists();
            RemoveUnusedListDefinitions();
        }

        if (mOptions.UnusedStyles)
        {
            RemoveUnusedStyles();
        }

        if (mOptions.DuplicateStyle)
            StyleDeduplicator.MergeDuplicateStyles(doc);

        // Style ids are remapped whenever styles were removed or merged.
        if (mOptions.UnusedStyles || mOptions.DuplicateStyle)
        {
            StyleIdRemapper.Remap(doc);
        }

        if (mOptions.SymbolicFonts)
            new ThemeFontVisitor().ApplyThemeFonts(doc);
    }

    private void AddStyle(int styleIndex)
    {
        // The id enters the set before the recursion, so cycles through base or next styles end.
        // An id is recorded even when no style has it.
        if (!mStyleIdCol.Contains(styleIndex))
        {
            Style style = mDoc.Styles.GetStyle(styleIndex, false);

            mStyleIdCol.Add(styleIndex);

            if (style != null)
            {
                if (style.GetParagraphFormatData().GetListId() != 0)
                {
                    AddListId(style.GetParagraphFormatData().GetListId());
                }

                // A base or next index of 12287 is not followed.
                if (style.GetBaseStyleIndex() != 12287)
                    AddStyle(style.GetBaseStyleIndex());

                if (style.GetNextStyleIndex() != 12287)
                    AddStyle(style.GetNextStyleIndex());
            }
        }
    }

    private void AddListId(int listId)
    {
        // Every list id is recorded even when no list has it. A list that is found also marks its
        // definition's style and its definition id.
        mListIdCol.Add(listId);

        List list = mDoc.Lists.GetListByListId(listId);
        if (list != null)
        {
            ListDefinition3 listDef = list.GetListDefinition();

            AddStyle(listDef.GetStyleIndex());

            mListDefIdCol.Add(listDef.GetListDefinitionId());
        }
    }

    /// <summary>
    /// Adds all builtin style ids to uses style identifiers list.
    /// </summary>
    private void AddAllBuiltInStyleIds()
    {
        foreach (Style style in mDoc.Styles)
        {
            if (style.BuiltIn)
                AddStyle(style.GetStyleIndex());
        }
    }

    private void AddUsedListIds()
    {
        foreach (List list in mDoc.Lists)
        {
            // A list counts as used when its own style is marked.
            if (list.Style != null && mStyleIdCol.Contains(list.Style.GetStyleIndex()))
                AddListId(list.ListId);
        }
    }

    private void RemoveUnusedStyles()
    {
        // The index advances only when nothing is removed, because a removal shifts the following
        // styles down. The two loops below work the same way.
        for (int i = 0; i < mDoc.Styles.Count;)
        {
            Style style = mDoc.Styles[i];
            if (!mStyleIdCol.Contains(style.GetStyleIndex()))
                mDoc.Styles.RemoveStyle(style);
            else
                i++;
        }
    }

    private void RemoveUnusedLists()
    {
        for (int i = 0; i < mDoc.Lists.Count;)
        {
            List list = mDoc.Lists[i];

            if (IsListIdNotUsed(list.ListId))
                mDoc.Lists.RemoveByListId(list.ListId);
            else
                i++;
        }
    }

    /// <summary>
    /// Returns true if the list is not used and can be removed. 
    /// </summary>
    private bool IsListIdNotUsed(int listId)
    {
        // A single list is kept as long as any list is in use.
        if (mListIdCol.Count() > 0 && mDoc.Lists.Count == 1)
            return false;

        // Otherwise, a list is removed unless its id was marked.
        return !mListIdCol.Contains(listId);
    }

    private void RemoveUnusedListDefinitions()
    {
        for (int i = 0; i < mDoc.Lists.GetListDefinitions().Count;)
        {
            ListDefinition3 listDef = mDoc.Lists.GetListDefinitions()[i];
            if (!mListDefIdCol.Contains(listDef.GetListDefinitionId()))
                mDoc.Lists.GetListDefinitions().RemoveAt(i);
            else
                i++;
        }
    }

    private DocumentBase mDoc;
    private readonly UniqueSet<int> mListIdCol = new UniqueSet<int>();
    private readonly UniqueSet<int> mStyleIdCol = new UniqueSet<int>();
    private readonly UniqueSet<int> mListDefIdCol = new UniqueSet<int>();
    private readonly CleanupOptions mOptions;
}
