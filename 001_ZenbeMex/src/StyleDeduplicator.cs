/*
 * Merges duplicate styles in a document and rewrites stored style ids that pointed at a removed
 * style. Deduplicate creates a fresh instance whose two collections are its only state.
 * CollectDuplicates walks the buckets from dpsf; TakeGroup peels off one set of mutually Equals
 * styles with the preferred target first, and MergeGroup records each removable member in
 * remappedIds and removedStyles. Process then hands the removed styles to the style collection,
 * calls cdtu, and rewrites style links and list style ids, while the Visit overrides rewrite ids
 * held in formatting attributes and document flags. ComputeStyleHash is a separate entry that
 * hashes a style's settings together with styles reachable through its links.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed partial class StyleDeduplicator : DocumentVisitor2
{
    /// <summary>
    /// Maps the fiuj id of each removed style to the fiuj id of its replacement. Only MergeGroup
    /// fills it; RemapAttribute, the flags visit, RemapStyleLinks and RemapListStyles read it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<int, int> remappedIds = new Dictionary<int, int>();

    /// <summary>
    /// Styles chosen for removal, in the order MergeGroup found them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<Style> removedStyles = new List<Style>();

    public StyleDeduplicator()
    {
    }

    /// <summary>
    /// A new instance per call keeps the map and list from carrying over between documents.
    /// </summary>
    internal static void Deduplicate(DocumentBase d)
    {
        var deduplicator = new StyleDeduplicator();
        deduplicator.Process(d);
    }

    /// <summary>
    /// Remaps the style id stored under attribute key 50. The paragraph and table overloads do the
    /// same with keys 1000 and 4005.
    /// </summary>
    protected override void Visit(RunFormat runFormat)
    {
        RemapAttribute(runFormat, 50);
    }

    protected override void Visit(ParagraphFormat2 paragraphFormat)
    {
        RemapAttribute(paragraphFormat, 1000);
    }

    protected override void Visit(TableProperties tableProperties)
    {
        RemapAttribute(tableProperties, 4005);
    }

    /// <summary>
    /// cwjg and cwjh are remapped independently; an id absent from the map is left unchanged.
    /// </summary>
    protected override void Visit(DocumentFlags flags)
    {
        int num;
        if (remappedIds.TryGetValue(flags.cwjg, out num))
        {
            flags.cwjg = num;
        }

        if (remappedIds.TryGetValue(flags.cwjh, out num))
        {
            flags.cwjh = num;
        }
    }

    /// <summary>
    /// Duplicates are collected first so the map is complete before any id is rewritten. If nothing
    /// was collected, the document is left untouched.
    /// </summary>
    private void Process(DocumentBase d)
    {
        CollectDuplicates(d.Styles);
        if (removedStyles.Count == 0)
            return;

        foreach (var style in removedStyles)
            d.Styles.fiwt(style);

        cdtu(d);
        RemapStyleLinks(d);
        RemapListStyles(d);
    }

    /// <summary>
    /// Rewrites the three links read by fium, fiuk and fiul through their setters fiuh, fiuf and
    /// fiug. A link equal to 12287 is skipped before any lookup.
    /// </summary>
    private void RemapStyleLinks(DocumentBase d)
    {
        foreach (var style in d.Styles)
        {
            int num;
            if (style.fium() != 12287 && remappedIds.TryGetValue(style.fium(), out num))
            {
                style.fiuh(num);
            }

            if (style.fiuk() != 12287 && remappedIds.TryGetValue(style.fiuk(), out num))
            {
                style.fiuf(num);
            }

            if (style.fiul() != 12287 && remappedIds.TryGetValue(style.fiul(), out num))
            {
                style.fiug(num);
            }
        }
    }

    /// <summary>
    /// Rewrites the style id of each list definition (euxh, set with euxb) and of each of its
    /// levels (fgnk, set with fgnl).
    /// </summary>
    private void RemapListStyles(DocumentBase d)
    {
        foreach (ListDefinition definition in d.Lists.fgkn())
        {
            int num;
            if (remappedIds.TryGetValue(definition.euxh(), out num))
            {
                definition.euxb(num);
            }

            foreach (ListLevel level in definition.euxe())
            {
                if (remappedIds.TryGetValue(level.fgnk(), out num))
                {
                    level.fgnl(num);
                }
            }
        }
    }

    /// <summary>
    /// Buckets of size one cannot hold a duplicate. A larger bucket may mix styles that are not
    /// Equals to each other, so TakeGroup is called until it reports the bucket drained, and each
    /// call yields one set for MergeGroup in the same reused list.
    /// </summary>
    private void CollectDuplicates(StyleCollection sc)
    {
        var dictionary = dpsf(sc);
        var list = new List<Style>();
        foreach (var list2 in dictionary.Values)
        {
            if (list2.Count != 1)
            {
                while (TakeGroup(list2, list))
                {
                    MergeGroup(list);
                }
            }
        }
    }

    /// <summary>
    /// Moves each non-null style that is Equals to the first one found from ls1 into ls2, nulling
    /// its slot so later calls skip it, and returns whether anything moved. Example: A(id 7,
    /// target), B(id 3, not target) and C(id 5, target) are equal and D differs; the result is ls2
    /// = [C, B, A] and true, with only D left in ls1.
    /// </summary>
    private static bool TakeGroup(List<Style> ls1, List<Style> ls2)
    {
        ls2.Clear();
        var num = -1;
        for (var i = 0; i < ls1.Count; i++)
        {
            var style = ls1[i];
            if (style != null)
            {
                if (ls2.Count <= 0 || style.Equals(ls2[0]))
                {
                    if (CanBeTarget(style))
                    {
                        // The strict comparison keeps the earlier of two candidates with equal
                        // fiuj.
                        if (num < 0 || ls2[num].fiuj() > style.fiuj())
                        {
                            num = ls2.Count;
                        }
                    }

                    ls2.Add(style);
                    ls1[i] = null;
                }
            }
        }

        // This is computed before the clear below. A set with no possible target therefore still
        // reports true, and the caller keeps draining the bucket.
        var result = ls2.Count > 0;
        if (num < 0)
        {
            ls2.Clear();
            return result;
        }

        // During the loop the comparison always uses the first style found; the target moves to
        // the front only here.
        if (num > 0)
        {
            var value = ls2[0];
            ls2[0] = ls2[num];
            ls2[num] = value;
        }

        return result;
    }

    /// <summary>
    /// ls[0] is the target placed there by TakeGroup. Each other member whose fiuj differs and that
    /// IsRemovable is mapped to the target's id and queued for removal. Members sharing the
    /// target's id are skipped, and an emptied or single-member list does nothing. Dictionary.Add
    /// throws if the same id is recorded twice.
    /// </summary>
    private void MergeGroup(List<Style> ls)
    {
        if (ls.Count < 2)
            return;

        var id = ls[0].fiuj();
        foreach (var style in ls)
        {
            if (style.fiuj() != id)
            {
                if (IsRemovable(style))
                {
                    remappedIds.Add(style.fiuj(), id);
                    removedStyles.Add(style);
                }
            }
        }
    }

    /// <summary>
    /// Only User styles are removed. If fium names a style that fiwt finds, that style must also be
    /// User. A link of 12287, or one that resolves to null, leaves the style removable.
    /// </summary>
    private static bool IsRemovable(Style style)
    {
        if (style.StyleIdentifier != StyleIdentifier.User)
        {
            return false;
        }

        if (style.fium() != 12287)
        {
            var style2 = style.Document.Styles.fiwt(style.fium(), false);
            if (style2 != null)
            {
                return style2.StyleIdentifier == StyleIdentifier.User;
            }
        }

        return true;
    }

    /// <summary>
    /// A target needs an eligible identifier. If its fium link resolves, the linked style must be
    /// eligible too; an unresolved link or 12287 adds no condition.
    /// </summary>
    private static bool CanBeTarget(Style style)
    {
        if (!IsEligibleIdentifier(style))
        {
            return false;
        }

        if (style.fium() != 12287)
        {
            var style2 = style.Document.Styles.fiwt(style.fium(), false);
            if (style2 != null)
            {
                return IsEligibleIdentifier(style2);
            }
        }

        return true;
    }

    /// <summary>
    /// Identifiers in the first list are eligible and those in the second are not. Any other
    /// identifier is eligible unless its numeric value lies between 260 and 266 inclusive or it is
    /// Nil.
    /// </summary>
    private static bool IsEligibleIdentifier(Style style)
    {
        var identifier = style.StyleIdentifier;
        switch (identifier)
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
                return false;

            default:
                var value = (int)identifier;
                // For example, a value of 263 is rejected, while 259 and 267 pass.
                return (value < 260 || value > 266) && identifier != StyleIdentifier.Nil;
        }
    }

    /// <summary>
    /// A null from eekw writes nothing. Otherwise the value is cast to int, and only an id found in
    /// the map is written back through the two-argument eekw.
    /// </summary>
    private void RemapAttribute(AttributeContainer container, int key)
    {
        var num = container.eekw(key);
        if (num == null)
        {
            return;
        }

        var num2 = (int)num;
        if (remappedIds.TryGetValue(num2, out var b))
        {
            container.eekw(key, b);
        }
    }

    /// <summary>
    /// Hashes one style together with the styles reached from it through CollectRelated.
    /// </summary>
    internal static int ComputeStyleHash(Style style)
    {
        return ComputeHash(style, true);
    }

    /// <summary>
    /// Each setting is folded into the running value by multiplying by 397 and then xoring, so the
    /// result depends on step order as well as on values. Character styles add fiuv, and paragraph
    /// styles add fiuv and fiuu. Table styles add those two, each conditional style whose fcws is
    /// true, and three table-level containers. List styles add nothing, and any other type throws
    /// InvalidOperationException.
    /// </summary>
    private static int ComputeHash(Style style, bool isTopLevel)
    {
        var num = style.Type.GetHashCode();
        num = num * 397 ^ style.IsHeading.GetHashCode();
        num = num * 397 ^ style.IsQuickStyle.GetHashCode();
        num = num * 397 ^ style.AutomaticallyUpdate.GetHashCode();
        num = num * 397 ^ style.Locked.GetHashCode();
        num = num * 397 ^ style.UnhideWhenUsed.GetHashCode();
        num = num * 397 ^ style.fiup().GetHashCode();
        num = num * 397 ^ style.fiuq().GetHashCode();
        num = num * 397 ^ style.fiur().GetHashCode();
        num = num * 397 ^ style.fius().GetHashCode();
        num = num * 397 ^ style.fiut().GetHashCode();
        num = num * 397 ^ style.fiuw().GetHashCode();
        switch (style.Type)
        {
            case StyleType.Character:
                num = num * 397 ^ style.fiuv().eeky(Style.fita);
                break;

            case StyleType.Paragraph:
                num = num * 397 ^ style.fiuv().eeky(Style.fita);
                num = num * 397 ^ style.fiuu().eeky(Style.fita);
                break;

            // The cast means a style reporting Table must be a TableStyle, or InvalidCastException
            // is thrown.
            case StyleType.Table:
                {
                    num = num * 397 ^ style.fiuv().eeky(Style.fita);
                    num = num * 397 ^ style.fiuu().eeky(Style.fita);
                    var style2 = (TableStyle)style;
                    foreach (var conditionalStyle in style2.ConditionalStyles.fcwx())
                    {
                        if (conditionalStyle.fcws())
                        {
                            num = num * 397 ^ conditionalStyle.GetHashCode();
                        }
                    }

                    num = num * 397 ^ style2.fizl().eeky(Style.fita);
                    num = num * 397 ^ style2.fizj().eeky(Style.fita);
                    num = num * 397 ^ style2.fizh().eeky(Style.fita);
                    break;
                }

            case StyleType.List:
                break;

            default:
                throw new InvalidOperationException(string.Format(StringTable.cgza(1247361543), style.Type));
        }

        // A non-null fivm result is mixed in by its own hash; null adds nothing.
        var list = style.fivm();
        if (list != null)
        {
            num = num * 397 ^ list.GetHashCode();
        }

        // Only the top-level call mixes in related styles. Nested calls pass false, so they hash
        // just their own settings and recurse no further. The dictionary is seeded with the root's
        // id and its hash so far, so a related style with that id reuses it, and every other id is
        // hashed once. Each listed occurrence is still mixed in, in list order.
        if (isTopLevel)
        {
            var _headings = new List<Style>();
            CollectRelated(style, _headings, 4, true);
            var _propertyScore = new Dictionary<int, int>();
            _propertyScore.Add(style.fiuj(), num);
            foreach (var related in _headings)
            {
                if (!_propertyScore.TryGetValue(related.fiuj(), out var num2))
                {
                    num2 = ComputeHash(related, false);
                    _propertyScore.Add(related.fiuj(), num2);
                }

                num = num * 397 ^ num2;
            }
        }

        return num;
    }

    /// <summary>
    /// With the flag set, the fiva link is followed at any depth, so that chain runs until a null.
    /// Without the flag, links are followed only while depth is positive. From the top-level call
    /// (depth 4, flag set), a fivc child is added at depth 4 and its own links at 3, 2 and 1. The
    /// call at depth 0 adds nothing, capping those branches at four levels.
    /// </summary>
    private static void CollectRelated(Style style, List<Style> list, int depth, bool includeDefaultParagraphFont)
    {
        if (includeDefaultParagraphFont || depth > 0)
        {
            AddRelated(style.fiva(), list, depth, includeDefaultParagraphFont);
        }

        if (depth > 0)
        {
            AddRelated(style.fivc(), list, depth, false);
            AddRelated(style.fivb(), list, depth, false);
        }
    }

    /// <summary>
    /// Adds the style before its own links, so the list comes out in depth-first pre-order; a null
    /// link ends that branch.
    /// </summary>
    private static void AddRelated(Style style, List<Style> list, int depth, bool includeDefaultParagraphFont)
    {
        if (style == null)
        {
            return;
        }

        list.Add(style);
        if (includeDefaultParagraphFont || depth > 0)
        {
            CollectRelated(style, list, depth - 1, includeDefaultParagraphFont);
        }
    }
}
