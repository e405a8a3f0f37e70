/*
 * Merges styles that compare equal into one surviving style and repoints the references handled
 * here to that style. MergeStyles walks the buckets returned by esor and repeatedly pulls out sets
 * of equal styles. For each set it records each removable style's id against the survivor's id in
 * styleIdMap, and it collects the removed styles in mergedStyles. Merge then passes each collected
 * style to the collection's fipv, calls difs, and rewrites the linked ids on styles, lists and
 * list levels through the map. The Remap overrides apply the same map to property and settings
 * values. ComputeStyleHash mixes a style's own settings with those of the styles linked to it.
 */
using ZenbeMex;
using System;
using System.Collections.Generic;

/// <summary>
/// Iteratively merges similar styles into a single style, modifying
/// the lists and documents to reference the single style.
/// 
/// Processes each group of similar styles until it no longer
/// produces any new merged styles.
/// </summary>
internal sealed partial class StyleDeduplicator : StyleVisitorBase
{
    /// <summary>
    /// Sentinel compared against the linked ids from finq, fino and finp; a link holding it is
    /// skipped and is never looked up in the map or the collection.
    /// </summary>
    private const int NullStyleId = 12287;

    /// <summary>
    /// Maps the id of each style merged away to the id of the style that replaces it; MergeGroup
    /// fills it and every remapping step reads it, so it must be complete before any rewriting
    /// starts.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly Dictionary<int, int> styleIdMap = new Dictionary<int, int>(); // style ID, style ID
    /// <summary>
    /// Styles merged away, in the order MergeGroup recorded them; Merge hands each one to
    /// document.Styles.fipv.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<Style> mergedStyles = new List<Style>();

    public StyleDeduplicator()
    {
    }

    /// <summary>
    /// A fresh instance per call makes styleIdMap and mergedStyles start empty, so mappings from
    /// one document never carry over to another.
    /// </summary>
    internal static void MergeDuplicateStyles(DocumentBase document)
    {
        StyleDeduplicator deduplicator = new StyleDeduplicator();
        deduplicator.Merge(document);
    }

    /// <summary>
    /// Replaces the style id stored under property key 50 when the map holds it; the two methods
    /// below follow the same pattern with keys 1000 and 4005.
    /// </summary>
    protected override void RemapSectionStyles(FontProperties properties)
    {
        RemapProperty(properties, 50);
    }

    protected override void RemapTableStyles(ParagraphFormatData2 properties)
    {
        RemapProperty(properties, 1000);
    }

    protected override void RemapShapeStyles(TableProperties properties)
    {
        RemapProperty(properties, 4005);
    }

    /// <summary>
    /// Both settings values are cast to int and treated as style ids; each is replaced only when
    /// styleIdMap holds it and is otherwise left as it was.
    /// </summary>
    protected override void RemapStyleIds(DocumentSettingsState state)
    {
        int newId;
        if (styleIdMap.TryGetValue((int)state.CharacterSpacingControl, out newId))
        {
            state.CharacterSpacingControl = newId;
        }

        if (styleIdMap.TryGetValue((int)state.byby, out newId))
        {
            state.byby = newId;
        }
    }

    private void Merge(DocumentBase document)
    {
        // Grouping and mapping run first because the rewriting steps below read styleIdMap and
        // mergedStyles and need them complete.
        MergeStyles(document.Styles);

        int count = mergedStyles.Count;
        // Nothing was merged, so the document is left untouched and no remapping step runs.
        if (count == 0)
        {
            return;
        }

        foreach (Style style in mergedStyles)
        {
            document.Styles.fipv(style);
        }

        difs(document);
        UpdateBaseAndNextStyles(document);
        UpdateListStyles(document);
    }

    /// <summary>
    /// Updates base and next styles to new styles
    /// </summary>
    private void UpdateBaseAndNextStyles(DocumentBase document)
    {
        // Each style has three linked ids, read by finq, fino and finp and written by finl, finj
        // and fink. A link is rewritten only when it is not NullStyleId and the map holds it; for
        // example, finq 7 with a mapping 7→3 becomes 3.
        foreach (Style style in document.Styles)
        {
            int newId;
            if (style.finq() != NullStyleId)
            {
                if (styleIdMap.TryGetValue(style.finq(), out newId))
                {
                    style.finl(newId);
                }
            }

            if (style.fino() != NullStyleId)
            {
                if (styleIdMap.TryGetValue(style.fino(), out newId))
                {
                    style.finj(newId);
                }
            }

            if (style.finp() != NullStyleId)
            {
                if (styleIdMap.TryGetValue(style.finp(), out newId))
                {
                    style.fink(newId);
                }
            }
        }
    }

    /// <summary>
    /// Updates list levels to new styles
    /// </summary>
    private void UpdateListStyles(DocumentBase document)
    {
        // The list's own style id (crzu/crzo) and every level's style id (fggo/fggp) are rewritten
        // through the map, and ids without a mapping stay unchanged. No NullStyleId check is made
        // here.
        foreach (ListDefinition3 list in document.Lists.fgdr())
        {
            int newId;
            if (styleIdMap.TryGetValue(list.crzu(), out newId))
            {
                list.crzo(newId);
            }

            foreach (ZenbeMex.Lists.ListLevel level in list.crzr())
            {
                if (styleIdMap.TryGetValue(level.fggo(), out newId))
                {
                    level.fggp(newId);
                }
            }
        }
    }

    /// <summary>
    /// Buckets from esor are only candidates keyed by an int; the styles in a bucket are still
    /// split by Equals in ExtractSimilarStyles.
    /// </summary>
    private void MergeStyles(StyleCollection styles)
    {
        Dictionary<int, List<Style>> groups = esor(styles);
        // One list is reused for every extraction; ExtractSimilarStyles clears it on each call.
        List<Style> similar = new List<Style>();

        foreach (List<Style> group in groups.Values)
        {
            // A bucket holding a single style has nothing to merge with.
            if (group.Count == 1)
            {
                continue;
            }

            // Each extraction nulls out the entries it takes, so the loop ends once every entry in
            // the bucket is null and extraction returns false.
            while (ExtractSimilarStyles(group, similar))
            {
                MergeGroup(similar);
            }
        }

        return;
    }

    /// <summary>
    /// Moves all non-null items of the source list that are equal to the first one found into the result list.
    /// The best style to use (the mergeable one with the lowest id) is placed first in the result list.
    /// </summary>
    private static bool ExtractSimilarStyles(List<Style> source, List<Style> result)
    {
        result.Clear();

        // Index within result of the mergeable style with the lowest finn(); it stays -1 when no
        // collected style passes CanBeMergedInto.
        int bestIndex = -1;
        for (int i = 0; i < source.Count; i++)
        {
            Style style = source[i];
            if (style == null)
            {
                continue;
            }

            // The first non-null style becomes the reference, and later styles join only if they
            // equal it; unequal styles stay in source for a later call.
            if (result.Count > 0)
            {
                if (!style.Equals(result[0]))
                {
                    continue;
                }
            }

            if (CanBeMergedInto(style))
            {
                // bestIndex is set to result.Count before the Add below, so it points at the slot
                // the style is about to take. Only a strictly lower finn() replaces it, so on
                // equal ids the earlier style stays.
                if ((bestIndex < 0) || (result[bestIndex].finn() > style.finn()))
                {
                    bestIndex = result.Count;
                }
            }

            result.Add(style);
            // Clearing the slot marks the style as taken, so no later call collects it again.
            source[i] = null;
        }

        bool found = result.Count > 0;

        // When no style can be a target, the result is emptied but true is still returned, so the
        // caller's loop runs again and MergeGroup ignores the empty list.
        if (bestIndex < 0)
        {
            result.Clear();
            return found;
        }

        // Example: result [A(id 10, not mergeable), B(7), C(5)] gives bestIndex 2, and the swap
        // yields [C, B, A], so C becomes the target.
        if (bestIndex > 0)
        {
            Style first = result[0];
            result[0] = result[bestIndex];
            result[bestIndex] = first;
        }

        return found;
    }

    /// <summary>
    /// Merges all grouped styles into a single style (the first).
    /// Stores the style mapping in a table
    /// rather than editing the lists and documents.
    /// </summary>
    private void MergeGroup(List<Style> group)
    {
        // A list of fewer than two styles leaves nothing to map, and this includes the empty list
        // from an extraction with no target.
        if (group.Count < 2)
        {
            return;
        }

        // group[0] is the target chosen by ExtractSimilarStyles; it is neither mapped nor added to
        // mergedStyles.
        int targetId = group[0].finn();
        foreach (Style style in group)
        {
            // Skips the target itself and any other style sharing its id, which would otherwise
            // map an id to itself.
            if (style.finn() == targetId)
            {
                continue;
            }

            // Styles that fail CanBeCleared stay in the document and keep their own id.
            if (!CanBeCleared(style))
            {
                continue;
            }

            // Dictionary.Add throws ArgumentException if the same id is mapped twice.
            styleIdMap.Add(style.finn(), targetId);

            mergedStyles.Add(style);
        }
    }

    /// <summary>
    /// Checks if the style can be cleared
    /// </summary>
    private static bool CanBeCleared(Style style)
    {
        // Only User styles may be merged away, and if the style named by finq exists it must also
        // be User. A finq of NullStyleId, or one that resolves to no style, still allows clearing.
        if (style.StyleIdentifier != StyleIdentifier.User)
        {
            return false;
        }

        if (style.finq() != NullStyleId)
        {
            Style baseStyle = style.Document.Styles.fipv(style.finq(), false);
            if (baseStyle != null)
            {
                return (baseStyle.StyleIdentifier == StyleIdentifier.User);
            }
        }

        return true;
    }

    /// <summary>
    /// Checks if we can merge this style into another
    /// </summary>
    private static bool CanBeMergedInto(Style style)
    {
        // A style can receive others only if its own identifier passes IsMergeableIdentifier and,
        // when finq resolves to a style, that style's identifier passes as well. An unresolved
        // finq counts as allowed.
        if (!IsMergeableIdentifier(style))
        {
            return false;
        }

        if (style.finq() != NullStyleId)
        {
            Style baseStyle = style.Document.Styles.fipv(style.finq(), false);
            if (baseStyle != null)
            {
                return IsMergeableIdentifier(baseStyle);
            }
        }

        return true;
    }

    /// <summary>
    /// Checks whether the style identifier allows the style to be merged.
    /// </summary>
    private static bool IsMergeableIdentifier(Style style)
    {
        // Only the identifiers in the false group reject a style. The explicit true cases give the
        // same result as the default, so any identifier outside the false group, User included, is
        // mergeable.
        switch (style.StyleIdentifier)
        {
            case StyleIdentifier.DefaultParagraphFont:
            case StyleIdentifier.BodyText:
            case StyleIdentifier.BodyTextInd:
            case StyleIdentifier.BodyText1I:
            case StyleIdentifier.BodyText1I2:
            case StyleIdentifier.BodyText2:
            case StyleIdentifier.BodyText3:
            case StyleIdentifier.BodyTextInd2:
            case StyleIdentifier.BodyTextInd3:
            case StyleIdentifier.Strong:
            case StyleIdentifier.TableNormal:
            case StyleIdentifier.TableSimple1:
            case StyleIdentifier.TableSimple2:
            case StyleIdentifier.TableSimple3:
            case StyleIdentifier.TableClassic1:
            case StyleIdentifier.TableClassic2:
            case StyleIdentifier.TableClassic3:
            case StyleIdentifier.TableClassic4:
            case StyleIdentifier.TableColorful1:
            case StyleIdentifier.TableColorful2:
            case StyleIdentifier.TableColorful3:
            case StyleIdentifier.TableColumns1:
            case StyleIdentifier.TableColumns2:
            case StyleIdentifier.TableColumns3:
            case StyleIdentifier.TableColumns4:
            case StyleIdentifier.TableColumns5:
            case StyleIdentifier.TableGrid1:
            case StyleIdentifier.TableGrid2:
            case StyleIdentifier.TableGrid3:
            case StyleIdentifier.TableGrid4:
            case StyleIdentifier.TableGrid5:
            case StyleIdentifier.TableGrid6:
            case StyleIdentifier.TableGrid7:
            case StyleIdentifier.TableGrid8:
            case StyleIdentifier.TableList1:
            case StyleIdentifier.TableList2:
            case StyleIdentifier.TableList3:
            case StyleIdentifier.TableList4:
            case StyleIdentifier.TableList5:
            case StyleIdentifier.TableList6:
            case StyleIdentifier.TableList7:
            case StyleIdentifier.TableList8:
            case StyleIdentifier.Table3DEffects1:
            case StyleIdentifier.Table3DEffects2:
            case StyleIdentifier.Table3DEffects3:
            case StyleIdentifier.TableContemporary:
            case StyleIdentifier.TableElegant:
            case StyleIdentifier.TableProfessional:
            case StyleIdentifier.TableSubtle1:
            case StyleIdentifier.TableSubtle2:
            case StyleIdentifier.TableWeb1:
            case StyleIdentifier.TableWeb2:
            case StyleIdentifier.TableWeb3:
            case StyleIdentifier.TableGrid:
            case StyleIdentifier.TableTheme:
            case StyleIdentifier.LightShading:
            case StyleIdentifier.LightList:
            case StyleIdentifier.LightGrid:
            case StyleIdentifier.MediumShading1:
            case StyleIdentifier.MediumShading2:
            case StyleIdentifier.MediumList1:
            case StyleIdentifier.MediumList2:
            case StyleIdentifier.MediumGrid1:
            case StyleIdentifier.MediumGrid2:
            case StyleIdentifier.MediumGrid3:
            case StyleIdentifier.DarkList:
            case StyleIdentifier.ColorfulShading:
            case StyleIdentifier.ColorfulList:
            case StyleIdentifier.ColorfulGrid:
            case StyleIdentifier.LightShadingAccent1:
            case StyleIdentifier.LightListAccent1:
            case StyleIdentifier.LightGridAccent1:
            case StyleIdentifier.MediumShading1Accent1:
            case StyleIdentifier.MediumShading2Accent1:
            case StyleIdentifier.MediumList1Accent1:
                return true;

            // Every case from here down to the return false rejects the style; they all fall
            // through to that single return.
            case StyleIdentifier.Heading1:
            case StyleIdentifier.Heading2:
            case StyleIdentifier.Heading3:
            case StyleIdentifier.Heading4:
            case StyleIdentifier.Heading5:
            case StyleIdentifier.Heading6:
            case StyleIdentifier.Heading7:
            case StyleIdentifier.Heading8:
            case StyleIdentifier.Heading9:

            case StyleIdentifier.Index1:
            case StyleIdentifier.Index2:
            case StyleIdentifier.Index3:
            case StyleIdentifier.Index4:
            case StyleIdentifier.Index5:
            case StyleIdentifier.Index6:
            case StyleIdentifier.Index7:
            case StyleIdentifier.Index8:
            case StyleIdentifier.Index9:

            case StyleIdentifier.Toc1:
            case StyleIdentifier.Toc2:
            case StyleIdentifier.Toc3:
            case StyleIdentifier.Toc4:
            case StyleIdentifier.Toc5:
            case StyleIdentifier.Toc6:
            case StyleIdentifier.Toc7:
            case StyleIdentifier.Toc8:
            case StyleIdentifier.Toc9:

            case StyleIdentifier.NormalIndent:
            case StyleIdentifier.FootnoteText:
            case StyleIdentifier.CommentText:
            case StyleIdentifier.Header:
            case StyleIdentifier.Footer:
            case StyleIdentifier.IndexHeading:
            case StyleIdentifier.Caption:
            case StyleIdentifier.TableOfFigures:
            case StyleIdentifier.EnvelopeAddress:
            case StyleIdentifier.EnvelopeReturn:
            case StyleIdentifier.FootnoteReference:
            case StyleIdentifier.CommentReference:
            case StyleIdentifier.LineNumber:
            case StyleIdentifier.PageNumber:
            case StyleIdentifier.EndnoteReference:
            case StyleIdentifier.EndnoteText:
            case StyleIdentifier.TableOfAuthorities:
            case StyleIdentifier.Macro:
            case StyleIdentifier.ToaHeading:
            case StyleIdentifier.List:
            case StyleIdentifier.ListBullet:
            case StyleIdentifier.ListNumber:
            case StyleIdentifier.List2:
            case StyleIdentifier.List3:
            case StyleIdentifier.List4:
            case StyleIdentifier.List5:
            case StyleIdentifier.ListBullet2:
            case StyleIdentifier.ListBullet3:
            case StyleIdentifier.ListBullet4:
            case StyleIdentifier.ListBullet5:
            case StyleIdentifier.ListNumber2:
            case StyleIdentifier.ListNumber3:
            case StyleIdentifier.ListNumber4:
            case StyleIdentifier.ListNumber5:
            case StyleIdentifier.Title:
            case StyleIdentifier.Closing:
            case StyleIdentifier.Signature:
            case StyleIdentifier.ListContinue:
            case StyleIdentifier.ListContinue2:
            case StyleIdentifier.ListContinue3:
            case StyleIdentifier.ListContinue4:
            case StyleIdentifier.ListContinue5:
            case StyleIdentifier.MessageHeader:
            case StyleIdentifier.Subtitle:
            case StyleIdentifier.Salutation:
            case StyleIdentifier.Date:
            case StyleIdentifier.NoteHeading:
            case StyleIdentifier.BlockText:
            case StyleIdentifier.Hyperlink:
            case StyleIdentifier.FollowedHyperlink:
            case StyleIdentifier.Emphasis:
            case StyleIdentifier.DocumentMap:
            case StyleIdentifier.PlainText:
            case StyleIdentifier.EmailSignature:
            case StyleIdentifier.HtmlTopOfForm:
            case StyleIdentifier.HtmlBottomOfForm:
            case StyleIdentifier.NormalWeb:
            case StyleIdentifier.HtmlAcronym:
            case StyleIdentifier.HtmlAddress:
            case StyleIdentifier.HtmlCite:
            case StyleIdentifier.HtmlCode:
            case StyleIdentifier.HtmlDefinition:
            case StyleIdentifier.HtmlKeyboard:
            case StyleIdentifier.HtmlPreformatted:
            case StyleIdentifier.HtmlSample:
            case StyleIdentifier.HtmlTypewriter:
            case StyleIdentifier.HtmlVariable:
            case StyleIdentifier.CommentSubject:
            case StyleIdentifier.NoList:
            case StyleIdentifier.OutlineList1:
            case StyleIdentifier.OutlineList2:
            case StyleIdentifier.OutlineList3:
            case StyleIdentifier.BalloonText:
            case StyleIdentifier.PlaceholderText:
            case StyleIdentifier.NoSpacing:
            case StyleIdentifier.Revision:
            case StyleIdentifier.ListParagraph:
            case StyleIdentifier.Quote:
            case StyleIdentifier.IntenseQuote:
            case StyleIdentifier.SubtleEmphasis:
            case StyleIdentifier.IntenseEmphasis:
            case StyleIdentifier.SubtleReference:
            case StyleIdentifier.IntenseReference:
            case StyleIdentifier.BookTitle:
            case StyleIdentifier.Bibliography:
            case StyleIdentifier.TocHeading:
            case StyleIdentifier.Nil:
                return false;

            default:
                return true;
        }
    }

    /// <summary>
    /// A property with no value for the key is left alone; otherwise the stored id is replaced only
    /// when the map holds it.
    /// </summary>
    private void RemapProperty(PropertyMap properties, int key)
    {
        object value = properties.GetValue(key);
        if (value == null)
        {
            return;
        }

        // The unboxing cast throws InvalidCastException if the stored value is not a boxed int.
        int oldId = (int)value;
        int newId;
        if (styleIdMap.TryGetValue(oldId, out newId))
        {
            properties.SetValue(key, newId);
        }
    }

    /// <summary>
    /// Includes the hashes of related styles, so styles whose linked styles differ usually hash
    /// differently.
    /// </summary>
    internal static int GetStyleHash(Style style)
    {
        return ComputeStyleHash(style, true);
    }

    /// <summary>
    /// With includeRelated false, only the style's own settings are hashed; related styles are
    /// hashed this way, which limits the recursion to one level.
    /// </summary>
    private static int ComputeStyleHash(Style style, bool includeRelated)
    {
        // Each value is mixed in as hash * 397 ^ value. The multiplication wraps on overflow in
        // the default unchecked context, and the order of the steps changes the result.
        int hashCode = style.Type.GetHashCode();
        hashCode = (hashCode * 397) ^ style.IsHeading.GetHashCode();
        hashCode = (hashCode * 397) ^ style.IsQuickStyle.GetHashCode();
        hashCode = (hashCode * 397) ^ style.AutomaticallyUpdate.GetHashCode();
        hashCode = (hashCode * 397) ^ style.Locked.GetHashCode();
        hashCode = (hashCode * 397) ^ style.UnhideWhenUsed.GetHashCode();
        hashCode = (hashCode * 397) ^ style.fint().GetHashCode();
        hashCode = (hashCode * 397) ^ style.finu().GetHashCode();
        hashCode = (hashCode * 397) ^ style.finv().GetHashCode();
        hashCode = (hashCode * 397) ^ style.finw().GetHashCode();
        hashCode = (hashCode * 397) ^ style.finx().GetHashCode();
        hashCode = (hashCode * 397) ^ style.fioa().GetHashCode();

        // Character styles add finz, and paragraph styles add finz and finy. Table styles add
        // those two plus their conditional styles and three more property sets, and list styles
        // add nothing here.
        switch (style.Type)
        {
            case StyleType.Character:
                hashCode = (hashCode * 397) ^ style.finz().ComputeHashExcept(Style.fime);
                break;

            case StyleType.Paragraph:
                hashCode = (hashCode * 397) ^ style.finz().ComputeHashExcept(Style.fime);
                hashCode = (hashCode * 397) ^ style.finy().ComputeHashExcept(Style.fime);
                break;

            case StyleType.Table:
                hashCode = (hashCode * 397) ^ style.finz().ComputeHashExcept(Style.fime);
                hashCode = (hashCode * 397) ^ style.finy().ComputeHashExcept(Style.fime);
                var tableStyle = (TableStyle)style;
                foreach (var cond in tableStyle.ConditionalStyles.fcqc())
                {
                    // Only conditional styles for which fcpx() is true contribute, in the order
                    // fcqc() returns them.
                    if (cond.fcpx())
                    {
                        hashCode = (hashCode * 397) ^ cond.GetHashCode();
                    }
                }

                hashCode = (hashCode * 397) ^ tableStyle.fism().ComputeHashExcept(Style.fime);
                hashCode = (hashCode * 397) ^ tableStyle.fisk().ComputeHashExcept(Style.fime);
                hashCode = (hashCode * 397) ^ tableStyle.fisi().ComputeHashExcept(Style.fime);
                break;

            case StyleType.List:
                break;

            default:
                // Any other style type aborts hashing with InvalidOperationException.
                throw new System.InvalidOperationException(string.Format(StringTable2.Lookup(-2076679223), style.Type));
        }

        var listStyle = style.fioq();
        // The list style from fioq is mixed in for every type whenever it is present.
        if (listStyle != null)
        {
            hashCode = (hashCode * 397) ^ listStyle.GetHashCode();
        }

        // Related styles stop here, so their own related styles are never hashed in.
        if (!includeRelated)
        {
            return hashCode;
        }

        var jallaRioependencyList = new List<Style>();
        // Gathers linked styles in visit order, following the depth rules below
        // CollectRelatedStyles; the same style may appear more than once.
        CollectRelatedStyles(style, jallaRioependencyList, 4, true);

        // Caches hashes by style id. Seeding the cache with this style's id lets a related style
        // that links back here reuse the local hash instead of recomputing it.
        var appliedHashCodes = new Dictionary<int, int>();
        appliedHashCodes.Add(style.finn(), hashCode);

        foreach (var related in jallaRioependencyList)
        {
            int relatedHash;
            if (!appliedHashCodes.TryGetValue(related.finn(), out relatedHash))
            {
                relatedHash = ComputeStyleHash(related, false);
                appliedHashCodes.Add(related.finn(), relatedHash);
            }

            // Every entry is mixed in, so a style that appears twice in the list contributes
            // twice.
            hashCode = (hashCode * 397) ^ relatedHash;
        }

        return hashCode;
    }

    /// <summary>
    /// Gets the styles that relate to this one by the specified depth.
    /// </summary>
    private static void CollectRelatedStyles(Style style, List<Style> result, int depth, bool followBase)
    {
        // fioe is followed at any depth while followBase is true, so that chain continues past
        // depth zero until fioe returns null. fiog and fiof start branches with followBase false,
        // and those stop once depth reaches zero.
        if (followBase || depth > 0)
        {
            AddRelatedStyle(style.fioe(), result, depth, followBase);
        }
        if (depth > 0)
        {
            AddRelatedStyle(style.fiog(), result, depth, false);
            AddRelatedStyle(style.fiof(), result, depth, false);
        }
    }

    /// <summary>
    /// Null links are skipped; otherwise the style is added before its own links, which gives a
    /// depth-first order.
    /// </summary>
    private static void AddRelatedStyle(Style style, List<Style> result, int depth, bool followBase)
    {
        if (style == null)
        {
            return;
        }
        result.Add(style);

        // Example: a fiog branch started at depth 4 adds styles at depths 4, 3, 2 and 1, and the
        // call at depth 0 with followBase false adds nothing.
        if (followBase || (depth > 0))
        {
            CollectRelatedStyles(style, result, depth - 1, followBase);
        }
    }
}
