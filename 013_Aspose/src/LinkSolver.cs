/*
 * Gives each item in a run a joining form (isolated, initial, medial or final) from whether it and
 * its neighbours can link. It then walks adjacent pairs and rewrites their glyphs from the font's
 * substitution table. GetGroups collects the lookups of matching features under one script's
 * default language. ResolveIndex picks a glyph already set or a single substitute from the form's
 * feature. FindPairSubstitution tries rules that turn a pair into one glyph or into two new
 * glyphs. Merged pairs shrink the list in place.
 */
using System.Collections.Generic;

internal sealed partial class LinkSolver {
    public LinkSolver() {
    }
    /// <summary>
    /// True only when KindLookup classifies the text as ItemKind.Arabic.
    /// </summary>
    public static bool MatchesKind(string text) {
        return KindLookup.GetKind(text) == KindLookup.ItemKind.Arabic;
    }
    /// <summary>
    /// Mutates items in place in two passes: the first sets every form, the second applies pair
    /// substitutions and may remove items.
    /// </summary>
    public static void AssignLinkValues(List<LinkItem> items, CachedItem font) {
        int index;
        int pairIndex;
        LinkItem item;
        for (index = 0; index < items.Count; index++) {
            item = items[index];
            if (items.Count == 1) {
                item.SetKind(LinkKind.Isolated);
            } else {
                bool linksNext;
                bool linksPrevious;
                // The first item looks only forward: it is initial when it links to the next item
                // and the next item links back.
                if (0 == index) {
                    bool initial = LinkRules.CanLinkToNext(item.GetCode()) && LinkRules.CanLinkToPrevious(items[index + 1].GetCode());
                    item.SetKind(initial ? LinkKind.Initial : LinkKind.Isolated);
                } else if (index == items.Count - 1) {
                    bool final = LinkRules.CanLinkToPrevious(item.GetCode()) && LinkRules.CanLinkToNext(items[index - 1].GetCode());
                    item.SetKind(final ? LinkKind.Final : LinkKind.Isolated);
                } else {
                    // A middle item checks both sides. Linking both ways makes it medial, forward
                    // only makes it initial, backward only makes it final, and neither makes it
                    // isolated.
                    linksNext = LinkRules.CanLinkToNext(item.GetCode()) && LinkRules.CanLinkToPrevious(items[index + 1].GetCode());
                    linksPrevious = LinkRules.CanLinkToPrevious(item.GetCode()) && LinkRules.CanLinkToNext(items[index - 1].GetCode());
                    if (linksNext && linksPrevious) {
                        item.SetKind(LinkKind.Medial);
                    } else if (linksNext) {
                        item.SetKind(LinkKind.Initial);
                    } else if (linksPrevious) {
                        item.SetKind(LinkKind.Final);
                    } else {
                        item.SetKind(LinkKind.Isolated);
                    }
                }
            }
        }
        // After a two-to-one merge, the next item has shifted into pairIndex + 1. The decrement
        // retries the same position, so [A,B,C] merging at 0 becomes [AB,C] and then tests AB with
        // C. Each retry follows a shrink, so the loop ends.
        for (pairIndex = 0; pairIndex < items.Count - 1; pairIndex++) {
            int countBefore = items.Count;
            LinkSolver.ApplyPairSubstitution(pairIndex, items, font);
            if (items.Count < countBefore)
                pairIndex--;
        }
    }
    /// <summary>
    /// Priority is an explicit glyph first, then the first single substitute from the lookups of
    /// the item's form feature for its char-mapped code, then fallback. Isolated and unset forms go
    /// straight to fallback.
    /// </summary>
    public static int ResolveIndex(int fallback, LinkItem item, CachedItem font) {
        if (item.GetGlyph().HasValue)
            return item.GetGlyph().Value;
        if (item.GetKind().HasValue) {
            if (item.GetKind().Value != LinkKind.Isolated) {
                foreach (ElementGroup2 group in LinkSolver.GetGroupsForKind(font, item.GetKind().Value)) {
                    int? substitute = LinkSolver.GetSingleSubstitute(group, font.GetCharMap().MapCharacter(item.GetCode()));
                    if (substitute.HasValue)
                        return substitute.Value;
                }
            }
        }
        return fallback;
    }
    private static void ApplyPairSubstitution(int index, List<LinkItem> items, CachedItem font) {
        // Both glyphs resolve with fallback 0. A one-glyph result merges the pair into the first
        // item, a two-glyph result rewrites both, and an empty result changes nothing.
        int[] result = LinkSolver.FindPairSubstitution(LinkSolver.ResolveIndex(0, items[index], font), LinkSolver.ResolveIndex(0, items[index + 1], font), font);
        switch (result.Length) {
            case 1: {
                items[index].SetGlyph(result[0]);
                items.RemoveAt(index + 1);
                break;
            }
            case 2: {
                items[index].SetGlyph(result[0]);
                items[index + 1].SetGlyph(result[1]);
                break;
            }
        }
    }
    /// <summary>
    /// Scans each subtable of the default groups and returns the first match, or an empty array. A
    /// LabeledEntry needs two coverages and two lookup records. Index 1 of each pairs with the
    /// first glyph and index 0 with the second, and both substitutions must succeed. A NodeElement
    /// is indexed by the second glyph's coverage position.
    /// </summary>
    private static int[] FindPairSubstitution(int first, int second, CachedItem font) {
        foreach (ElementGroup2 group in LinkSolver.GetDefaultGroups(font)) {
            if (group?.GetSubtables() != null && group.GetSubtables().Count > 0)
                foreach (SizedObject subtable in group.GetSubtables()) {
                    NodeElement node = subtable as NodeElement;
                    if (node == null) {
                        LabeledEntry entry = subtable as LabeledEntry;
                        if (entry != null && entry.GetCoverages().Count == 2 && entry.GetLookupCount() == 2 &&
                                entry.GetCoverages()[1].Contains((ContextInfo)new GlyphId(first)) &&
                                entry.GetCoverages()[0].Contains((ContextInfo)new GlyphId(second))) {
                            int? firstResult = LinkSolver.LookupSubstitute(font, entry.GetLookupRecords()[1].GetLookupIndex(), first);
                            int? secondResult = LinkSolver.LookupSubstitute(font, entry.GetLookupRecords()[0].GetLookupIndex(), second);
                            if (firstResult.HasValue && secondResult.HasValue)
                                return new int[2] { firstResult.Value, secondResult.Value };
                        }
                        continue;
                    }
                    if (node.GetCoverage() == null)
                        continue;
                    int coverageIndex = node.GetCoverage().IndexOf((ContextInfo)new GlyphId(second));
                    if (coverageIndex < 0)
                        continue;
                    // A rule matches only with count 2, exactly one input equal to the first
                    // glyph, and a GlyphId target. Its single target replaces the pair.
                    foreach (ChainAction rule in node[coverageIndex].GetRules())
                        if (rule.GetCount() == 2 && rule.GetInputs().Length == 1 && rule.GetInputs()[0] == first &&
                                rule.GetTarget() is GlyphId target) {
                            return new int[1] { target.GetValue() };
                        }
                }
        }
        return new int[0];
    }
    /// <summary>
    /// A font that is not an ElementOptions, or a table or lookup list that is null, yields a null
    /// group, which GetSingleSubstitute turns into null.
    /// </summary>
    private static int? LookupSubstitute(CachedItem font, ushort lookupIndex, int glyph) {
        return LinkSolver.GetSingleSubstitute((font as ElementOptions)?.GetFont()
            .GetSubstitutionTable()
            ?.GetLookups()?[lookupIndex], (ContextInfo)(new GlyphId(glyph)));
    }
    /// <summary>
    /// Only the first subtable is examined, and any subtable type other than IndexedElement or
    /// SingleElement gives null.
    /// </summary>
    private static int? GetSingleSubstitute(ElementGroup2 group, ContextInfo glyph) {
        if (group?.GetSubtables() != null && group.GetSubtables()
                .Count > 0) {
            switch (group.GetSubtables()[0]) {
                case IndexedElement indexed: {
                    if (indexed?.GetCoverage() != null && indexed.GetSubstitutes() != null) {
                        // The glyph's coverage position indexes the substitutes array, so a glyph
                        // at coverage index 3 returns substitutes[3]. A missing glyph or a
                        // position past the array's end gives null.
                        int ax = indexed.GetCoverage()
                            .IndexOf(glyph);
                        if (ax < 0 || ax >= indexed.GetSubstitutes().Length)
                            break;
                        return new int?((int)indexed.GetSubstitutes()[ax]);
                    }
                    break;
                }
                case SingleElement single: {
                    if (single?.GetCoverage() != null) {
                        int ax = single.GetCoverage()
                            .IndexOf(glyph);
                        SubstitutionEntry[] sequences = single.GetSequences();
                        if (ax >= 0 && ax < sequences.Length) {
                            SubstitutionEntry sequence = sequences[ax];
                            // Sequences of zero or several glyphs are ignored, since only
                            // one-for-one replacement is wanted here.
                            if (sequence.GetCount() == 1)
                                return new int?((int)sequence.GetGlyphs()[0]);
                        }
                    }
                    break;
                }
            }
        }
        return null;
    }
    private static IEnumerable<ElementGroup2> GetGroupsForKind(CachedItem font, LinkKind kind) {
        string tag = LinkSolver.GetFeatureTag(kind);
        // Isolated and any kind without a tag get no groups.
        if (null == tag) {
            IEnumerable<ElementGroup2> empty = new ElementGroup2[0];
            return empty;
        }
        return LinkSolver.GetGroups(font, tag);
    }
    private static IEnumerable<ElementGroup2> GetDefaultGroups(CachedItem font) {
        return LinkSolver.GetGroups(font, (StringTable.GetString(2013501757)));
    }
    /// <summary>
    /// Returns an empty list when the font is not an ElementOptions, when the table lacks features
    /// or lookups, or when the script lacks default-language feature indices. Otherwise every
    /// feature whose tag equals the argument adds all of its lookups, in feature order. A lookup
    /// shared by two such features is added twice.
    /// </summary>
    private static IEnumerable<ElementGroup2> GetGroups(CachedItem font, string tag) {
        TableData table;
        FeatureRecord script;
        UshortTable feature;
        List<ElementGroup2> groups = new List<ElementGroup2>();
        ElementOptions options = font as ElementOptions;
        if (options == null) {
            return groups;
        }
        table = options.GetFont()
            .GetSubstitutionTable();
        if (null == table?.GetFeatures() || null == table.GetLookups()) {
            return groups;
        }
        script = table.GetScripts()[StringTable.GetString(2013501728)];
        if (null == script?.GetDefaultLanguage()?.GetFeatureIndices()) {
            return groups;
        }
        foreach (ushort featureIndex in script.GetDefaultLanguage()
                .GetFeatureIndices()) {
            feature = table.GetFeatures()[featureIndex];
            if (feature?.GetTag() == tag)
                foreach (ushort lookupIndex in feature.ToArray())
                    groups.Add(table.GetLookups()[lookupIndex]);
        }
        return groups;
    }
    /// <summary>
    /// Only Initial, Medial and Final have feature tags. Every other kind returns null, which
    /// GetGroupsForKind treats as no groups.
    /// </summary>
    private static string GetFeatureTag(LinkKind kind) {
        switch (kind) {
            case LinkKind.Initial:
                return StringTable.GetString(2013501719);
            case LinkKind.Medial:
                return StringTable.GetString(2013501722);
            case LinkKind.Final:
                return StringTable.GetString(2013501697);
        }
        return null;
    }
}
