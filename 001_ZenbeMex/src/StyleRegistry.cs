/*
 * Holds a fixed, process-wide table that links each BlockKind3 value to a display name, a name and
 * a style id, with reverse lookups from a name or a style id back to the kind. The static
 * constructor fills every list through Register, and the public methods only read the lists
 * afterwards. For each kind, the first value registered in each field is kept, and later calls for
 * that kind add only extra names or style ids as aliases. For each name or style id, the first
 * kind registered keeps it, so the order of the Register calls decides what a shared string
 * resolves to.
 */
using System;

internal static class StyleRegistry
{
    private static readonly IndexedList<string> displayNames = new IndexedList<string>(50);

    /// <summary>
    /// Reverse maps: a name or style id already present is never reassigned, so a later kind cannot
    /// take it over.
    /// </summary>
    private static readonly SortedStringList<BlockKind3> identifiersByName = new SortedStringList<BlockKind3>(false);

    private static readonly SortedStringList<BlockKind3> identifiersByStyleId = new SortedStringList<BlockKind3>(false);

    private static readonly IndexedList<string> namesById = new IndexedList<string>();

    private static readonly IndexedList<string> styleIdsById = new IndexedList<string>();

    /// <summary>
    /// Static field initializers run before this body, so every list exists by the time Register is
    /// called.
    /// </summary>
    static StyleRegistry()
    {
        Register(BlockKind3.Plain, StringTable.Get(1247037300), StringTable.Get(1247037282), null);
        // A second Plain entry with a new name: namesById keeps the first name, while both names
        // now resolve back to Plain.
        Register(BlockKind3.Plain, StringTable.Get(1247037300), StringTable.Get(1247037267), null);
        Register(BlockKind3.Heading1, StringTable.Get(1247037253), StringTable.Get(1247037234), StringTable.Get(1247037217));
        // A null name registers only an extra style id alias for Heading1.
        Register(BlockKind3.Heading1, StringTable.Get(1247037253), null, StringTable.Get(1247037215));
        Register(BlockKind3.Normal, StringTable.Get(1247037204), StringTable.Get(1247037186), StringTable.Get(1247037170));
        Register(BlockKind3.TOC3, StringTable.Get(1247037160), StringTable.Get(1247037158), StringTable.Get(1247037142));
        Register(BlockKind3.TOC2, StringTable.Get(1247037132), StringTable.Get(1247037113), StringTable.Get(1247037096));
        Register(BlockKind3.TOC2, StringTable.Get(1247037132), null, StringTable.Get(1247037093));
        Register(BlockKind3.Heading2, StringTable.Get(1247037075), StringTable.Get(1247037065), StringTable.Get(1247037055));
        Register(BlockKind3.Heading3, StringTable.Get(1247037045), StringTable.Get(1247037027), StringTable.Get(1247037009));
        Register(BlockKind3.TOC1, StringTable.Get(1247037007), StringTable.Get(1247036996), StringTable.Get(1247036969));
        Register(BlockKind3.TOC1, StringTable.Get(1247037007), null, StringTable.Get(1247036966));
        Register(BlockKind3.Title, StringTable.Get(1247036956), StringTable.Get(1247036938), StringTable.Get(1247036922));
        Register(BlockKind3.Footer, StringTable.Get(1247036912), StringTable.Get(1247036909), StringTable.Get(1247036892));
        Register(BlockKind3.HtmlAddress, StringTable.Get(1247036873), StringTable.Get(1247036871), StringTable.Get(1247036826));
        Register(BlockKind3.Header, StringTable.Get(1247036816), StringTable.Get(1247036813), StringTable.Get(1247036790));
        Register(BlockKind3.HtmlCiteVariable, StringTable.Get(1247036771), StringTable.Get(1247036761), StringTable.Get(1247036739));
        Register(BlockKind3.HtmlVariableDefinition, StringTable.Get(1247036729), StringTable.Get(1247036720), StringTable.Get(1247036691));
        Register(BlockKind3.Header2, StringTable.Get(1247036682), StringTable.Get(1247036672), StringTable.Get(1247036662));
        Register(BlockKind3.HtmlTypewriterText, StringTable.Get(1247036652), StringTable.Get(1247036634), StringTable.Get(1247036620));
        Register(BlockKind3.HtmlCite, StringTable.Get(1247036602), StringTable.Get(1247036592), StringTable.Get(1247036580));
        Register(BlockKind3.HtmlKeyboardPhrase, StringTable.Get(1247036562), StringTable.Get(1247036559), StringTable.Get(1247036532));
        Register(BlockKind3.HtmlCode, StringTable.Get(1247036513), StringTable.Get(1247036510), StringTable.Get(1247036478));
        Register(BlockKind3.FollowedHyperlink, StringTable.Get(1247036459), StringTable.Get(1247036448), StringTable.Get(1247036432));
        Register(BlockKind3.FollowedHyperlink, StringTable.Get(1247036459), null, StringTable.Get(1247036429));
        // FollowedHyperlink ends up with three style ids that resolve to it, but GetStyleId
        // returns only the first.
        Register(BlockKind3.FollowedHyperlink, StringTable.Get(1247036459), null, StringTable.Get(1247034363));
        // This style id key is the one FollowedHyperlink registered first, so looking it up
        // returns FollowedHyperlink, while GetStyleId(DefaultParagraphFont) still returns it. With
        // a null name, DefaultParagraphFont never gets a name slot.
        Register(BlockKind3.DefaultParagraphFont, StringTable.Get(1247034359), null, StringTable.Get(1247036432));
        Register(BlockKind3.AnnotationSubject, StringTable.Get(1247034343), StringTable.Get(1247034333), StringTable.Get(1247034316));
        Register(BlockKind3.HtmlPreformatted, StringTable.Get(1247034298), StringTable.Get(1247034289), StringTable.Get(1247034277));
        Register(BlockKind3.HtmlPreformatted, StringTable.Get(1247034298), null, StringTable.Get(1247034268));
        Register(BlockKind3.HtmlPreformatted, StringTable.Get(1247034298), null, StringTable.Get(1247034253));
        Register(BlockKind3.HtmlPreformatted, StringTable.Get(1247034298), null, StringTable.Get(1247034232));
        Register(BlockKind3.HtmlPreformatted, StringTable.Get(1247034298), null, StringTable.Get(1247034228));
        Register(BlockKind3.HtmlPreformatted, StringTable.Get(1247034298), null, StringTable.Get(1247034209));
        Register(BlockKind3.HtmlPreformatted, StringTable.Get(1247034298), null, StringTable.Get(1247034206));
        Register(BlockKind3.Signature, StringTable.Get(1247034196), StringTable.Get(1247034178), StringTable.Get(1247034153));
        // The name key matches Signature's, so a lookup by this name returns Signature, while
        // namesById still stores the name for HtmlSample.
        Register(BlockKind3.HtmlSample, StringTable.Get(1247034151), StringTable.Get(1247034178), StringTable.Get(1247034141));
        // Reuses Signature's style id key, so that id still resolves to Signature; with a null
        // name, Caption gets no name slot.
        Register(BlockKind3.Caption, StringTable.Get(1247034123), null, StringTable.Get(1247034153));
        Register(BlockKind3.HtmlAbbreviation, StringTable.Get(1247034104), StringTable.Get(1247034102), StringTable.Get(1247034072));
        // The first name key is Plain's, so only the style id aliases added here resolve to
        // HtmlAcronym.
        Register(BlockKind3.HtmlAcronym, StringTable.Get(1247034070), StringTable.Get(1247037282), StringTable.Get(1247034049));
        Register(BlockKind3.HtmlAcronym, StringTable.Get(1247034070), null, StringTable.Get(1247034047));
        Register(BlockKind3.HtmlAcronym, StringTable.Get(1247034070), null, StringTable.Get(1247034026));
        Register(BlockKind3.HtmlDefinition, StringTable.Get(1247034016), StringTable.Get(1247034012), StringTable.Get(1247033988));
        Register(BlockKind3.HtmlDefinition, StringTable.Get(1247034016), null, StringTable.Get(1247033970));
        Register(BlockKind3.HtmlDefinition, StringTable.Get(1247034016), null, StringTable.Get(1247033966));
        Register(BlockKind3.HtmlDefinition, StringTable.Get(1247034016), null, StringTable.Get(1247033947));
        Register(BlockKind3.HtmlDefinition, StringTable.Get(1247034016), null, StringTable.Get(1247033937));
        Register(BlockKind3.HtmlBlockquote, StringTable.Get(1247033935), StringTable.Get(1247033924), StringTable.Get(1247033887));
        Register(BlockKind3.HtmlBlockquote, StringTable.Get(1247033935), null, StringTable.Get(1247033876));
        Register(BlockKind3.HtmlDefinitionTerm, StringTable.Get(1247033858), StringTable.Get(1247033848), StringTable.Get(1247033822));
        Register(BlockKind3.Subtitle, StringTable.Get(1247033812), StringTable.Get(1247033793), StringTable.Get(1247033715));
        Register(BlockKind3.HtmlMarkedText, StringTable.Get(1247033704), StringTable.Get(1247033701), StringTable.Get(1247033646));
        Register(BlockKind3.QuoteStyle, StringTable.Get(1247033627), StringTable.Get(1247033616), StringTable.Get(1247033538));
        Register(BlockKind3.IntenseQuote, StringTable.Get(1247033535), StringTable.Get(1247033524), StringTable.Get(1247033469));
        Register(BlockKind3.HtmlTableCell, StringTable.Get(1247033450), StringTable.Get(1247033440), StringTable.Get(1247033394));
        Register(BlockKind3.HtmlTableBody, StringTable.Get(1247033384), StringTable.Get(1247033382), StringTable.Get(1247035375));
        Register(BlockKind3.HtmlTableHeader, StringTable.Get(1247035365), StringTable.Get(1247035351), StringTable.Get(1247035269));
        // Footer, row and column entries share HtmlTableHeader's style id key; each stores it in
        // its own slot, but a reverse lookup of it returns HtmlTableHeader.
        Register(BlockKind3.HtmlTableFooter, StringTable.Get(1247035250), StringTable.Get(1247035224), StringTable.Get(1247035269));
        Register(BlockKind3.HtmlTableRow, StringTable.Get(1247035163), StringTable.Get(1247035149), StringTable.Get(1247035269));
        Register(BlockKind3.HtmlTableColumn, StringTable.Get(1247035062), StringTable.Get(1247035028), StringTable.Get(1247035269));
        Register(BlockKind3.ListParagraph, StringTable.Get(1247034959), StringTable.Get(1247034936), StringTable.Get(1247034917));
        // The name key is ListParagraph's, so a lookup by that name returns ListParagraph, and
        // only the style id resolves to TableParagraph.
        Register(BlockKind3.TableParagraph, StringTable.Get(1247034898), StringTable.Get(1247034936), StringTable.Get(1247034887));
        // Both the name key (Plain's second name) and the style id key (ListParagraph's) are
        // already taken, so BalloonText adds no reverse entries and fills only its own slots.
        Register(BlockKind3.BalloonText, StringTable.Get(1247034864), StringTable.Get(1247037267), StringTable.Get(1247034917));
        Register(BlockKind3.EndnoteReference, StringTable.Get(1247034848), StringTable.Get(1247034827), StringTable.Get(1247034803));
        Register(BlockKind3.EndnoteText, StringTable.Get(1247034793), StringTable.Get(1247034791), StringTable.Get(1247034772));
        Register(BlockKind3.FootnoteReference, StringTable.Get(1247034754), StringTable.Get(1247034750), StringTable.Get(1247034675));
        Register(BlockKind3.FootnoteText, StringTable.Get(1247034671), StringTable.Get(1247034660), StringTable.Get(1247034588));
        Register(BlockKind3.TOCHeading, StringTable.Get(1247034569), null, StringTable.Get(1247034567));
        Register(BlockKind3.TableOfFigures, StringTable.Get(1247034557), StringTable.Get(1247034543), StringTable.Get(1247034512));
        Register(BlockKind3.CommentReference, StringTable.Get(1247034509), StringTable.Get(1247034491), StringTable.Get(1247034467));
        Register(BlockKind3.HtmlCitation, StringTable.Get(1247034457), StringTable.Get(1247034447), StringTable.Get(1247034413));
    }

    /// <summary>
    /// Input that StringHelper.HasChars rejects and names never registered both give None.
    /// </summary>
    public static BlockKind3 GetIdentifierByName(string name)
    {
        if (!StringHelper.HasChars(name))
        {
            return BlockKind3.None;
        }

        return identifiersByName.GetValueOrDefault(name, BlockKind3.None);
    }

    public static BlockKind3 GetIdentifierByStyleId(string styleId)
    {
        if (!StringHelper.HasChars(styleId))
        {
            return BlockKind3.None;
        }

        // One leading prefix is stripped before the lookup, and only once; Substring(1) removes
        // exactly one character.
        if (styleId.StartsWith(StringTable.Get(1247084107), StringComparison.Ordinal))
        {
            styleId = styleId.Substring(1);
        }

        return identifiersByStyleId.GetValueOrDefault(styleId, BlockKind3.None);
    }

    /// <summary>
    /// Reads the slot set by the first Register call for this kind that had a non-null name. Kinds
    /// registered only with null names, such as Caption or TOCHeading, never had this slot set by
    /// Register.
    /// </summary>
    public static string GetName(BlockKind3 id)
    {
        return namesById[(int)id];
    }

    /// <summary>
    /// Returns the first non-null style id registered for the kind, which is not necessarily the
    /// one that reverse lookups map back to it.
    /// </summary>
    public static string GetStyleId(BlockKind3 id)
    {
        return styleIdsById[(int)id];
    }

    public static string GetDisplayName(BlockKind3 id)
    {
        return displayNames[(int)id];
    }

    /// <summary>
    /// A per-kind slot is written only while it is empty, and a reverse key is added only while it
    /// is absent, so the first call wins in each case. A null name or style id skips that part
    /// entirely. The display name therefore comes from the first call for the kind.
    /// </summary>
    private static void Register(BlockKind3 id, string displayName, string name, string styleId)
    {
        if (!displayNames.HasItem((int)id))
        {
            displayNames.SetAt((int)id, displayName);
        }

        if (name != null)
        {
            if (!namesById.HasItem((int)id))
            {
                namesById.SetAt((int)id, name);
            }

            if (!identifiersByName.ContainsKey(name))
            {
                identifiersByName.Add(name, id);
            }
        }

        if (styleId != null)
        {
            if (!styleIdsById.HasItem((int)id))
            {
                styleIdsById.SetAt((int)id, styleId);
            }

            if (!identifiersByStyleId.ContainsKey(styleId))
            {
                identifiersByStyleId.Add(styleId, id);
            }
        }
    }
}
