/*
 * Builds list state for a document from a ListDefinition4, either from scratch or merged against
 * an existing ListData. The constructor sets up a ListStylesMerger over the document's styles, and
 * both public methods fill a new ListData through its eyax call. MergeListState then compares that
 * result with the full list. When no change is found, the merged ListData is dropped and the
 * definition comes from cvqg or is made fresh. Otherwise the ListData is kept and only its extra
 * levels go through eyay.
 */
using ZenbeMex;
using ZenbeMex.Lists;
using System.Collections.Generic;

internal sealed class ListTemplateMerger
{
    /// <summary>
    /// The merger is built once per document and list context, and every later call shares these
    /// three fields.
    /// </summary>
    internal ListTemplateMerger(Document doc, ListContext options, IList<ListTemplate2> existingListStyles, ImageInserter2 warningCallback)
    {
        this.document = doc;
        this.listContext = options;
        this.stylesMerger = new ListStylesMerger(this.document.Styles, existingListStyles, warningCallback);
    }

    /// <summary>
    /// Unlike MergeListState, this always returns the new ListData with a fresh ListDefinition2 and
    /// makes no comparison.
    /// </summary>
    internal ListResult CreateListState(ListDefinition4 tocData)
    {
        ListData listData = new ListData(this.document);
        ListDefinition2 definition = new ListDefinition2(this.document, this.listContext);
        this.stylesMerger.eyax(listData, tocData);
        return new ListResult(listData, definition);
    }

    /// <summary>
    /// The returned ListData is null when the merged data needs no list of its own; the definition
    /// is then taken from cvqg or made fresh.
    /// </summary>
    internal ListResult MergeListState(ListData full, ListDefinition4 minimal)
    {
        ListData listData = new ListData(this.document);
        this.stylesMerger.eyax(listData, minimal);
        ListDefinition2 definition = null;
        // The kind and level checks run only when IsDefinitionChanged reports false; otherwise
        // listData is kept as built.
        if (!IsDefinitionChanged(listData, full))
        {
            // A single-level full list against a hybrid or multi-level result is handled apart.
            // Here cvqp decides whether the result is dropped, and the definition stays null so a
            // fresh one is made below.
            if (full.cvql() == ListTemplateKind.SingleLevel && (listData.cvql() == ListTemplateKind.HybridMultiLevel || listData.cvql() == ListTemplateKind.MultiLevel))
            {
                if (listData.cvqp())
                {
                    listData = null;
                }
                else
                {
                    definition = null;
                }
            }
            else if (!HasChangedCustomLevels(listData, full))
            {
                definition = listData.cvqg(this.document, this.listContext);
                listData = null;
            }
        }

        if (listData != null)
        {
            // Only overrides past the full list's count reach eyay. For example, with 3 levels in
            // full and 9 here, indices 3 through 8 are visited, each only when its ajne flag is
            // set.
            for (int i = 0; i < listData.cvqq().djyb(); i++)
            {
                if (i < full.cvqq().djyb())
                {
                    continue;
                }

                LevelOverride levelOverride = listData.cvqq()[i];
                if (levelOverride.ajne)
                {
                    ListStylesMerger.eyay(levelOverride.ajnj());
                }
            }
        }

        // Every path that leaves definition null ends here, so the result never carries a null
        // definition.
        if (definition == null)
        {
            definition = new ListDefinition2(this.document, this.listContext);
        }

        return new ListResult(listData, definition);
    }

    private static bool IsDefinitionChanged(ListData a, ListData b)
    {
        // When cvqk is false, the definition counts as unchanged and no crzl values are compared.
        if (!a.cvqk())
        {
            return false;
        }

        return a.cvqi().crzl() != b.cvqi().crzl();
    }

    private static bool AreLevelsDifferent(ListLevel a, ListLevel b)
    {
        // Any single differing property, including the nested fggz and fgha values, marks the two
        // levels as different.
        if (a.Alignment != b.Alignment || a.IsLegal != b.IsLegal || a.fggw() != b.fggw() || a.fghc() != b.fghc() || a.fggr() != b.fggr() || a.NumberFormat != b.NumberFormat || a.NumberStyle != b.NumberStyle || a.fggp() != b.fggp() || a.RestartAfterLevel != b.RestartAfterLevel || a.TabPosition != b.TabPosition || a.TrailingCharacter != b.TrailingCharacter || a.fggz().emld() != b.fggz().emld() || a.fggz().emlb() != b.fggz().emlb() || a.fgha().afhq() != b.fgha().afhq() || a.fgha().afht() != b.fgha().afht() || a.fgha().afhr() != b.fgha().afhr() || a.fgha().afhs() != b.fgha().afhs())
        {
            return true;
        }

        return false;
    }

    private static bool HasChangedCustomLevels(ListData a, ListData b)
    {
        // At most nine levels are compared. An index missing from either list is skipped rather
        // than counted as a change, and only overrides with ajnd set are checked.
        for (int i = 0; i < 9; i++)
        {
            if (i < a.cvqq().djyb() && i < b.cvqq().djyb())
            {
                LevelOverride first = a.cvqq()[i];
                LevelOverride second = b.cvqq()[i];
                if (first.ajnd && AreLevelsDifferent(first.ajnj(), second.ajnj()))
                {
                    return true;
                }
            }
        }

        return false;
    }

    private readonly Document document;

    private readonly ListContext listContext;

    private readonly ListStylesMerger stylesMerger;
}
