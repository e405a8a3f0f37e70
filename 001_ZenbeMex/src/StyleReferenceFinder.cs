/*
 * Finds the paragraph content carrying a requested style, for a style-reference field. The
 * constructor prepares several forms of the requested name: its lookup form, its parts split on
 * the NumberFormatter3 separator, the lookup forms of those parts, and a numeric style identifier.
 * FindForRef builds a new finder for each call. In a header or footer, the search starts from the
 * field in the direction set by SearchFromBottom. Elsewhere it searches backward from the field's
 * paragraph first and forward second. FindParagraph matches one paragraph and stores the matched
 * run range in result. searchForward is shared state, read both by the matching code and through
 * SearchForward.
 */
using System.Collections.Generic;

using ZenbeMex;
using ZenbeMex.Fields;

/// <summary>
/// StyleRef controller.
/// </summary>
internal sealed class StyleReferenceFinder : ParagraphFinderBase
{
    private readonly string styleName;
    private readonly StyleCollection styles;
    private readonly string lookupName;
    private readonly string[] nameParts;
    private readonly string[] lookupParts;
    private readonly int styleIdentifier;

    private StyleReferenceFinder(string d, StyleCollection e)
    {
        styles = e;
        styleName = d;
        lookupName = StringLookup.Lookup(d);
        char x = NumberFormatter3.GetSeparator();
        string y = x.ToString();

        // Empty parts are dropped, so two separators in a row produce no empty part.
        nameParts = d.Split(new string[1] { y }, System.StringSplitOptions.RemoveEmptyEntries);

        lookupParts = new string[nameParts.Length];

        for (int i = 0; i < nameParts.Length; i++)
        {
            lookupParts[i] = StringLookup.Lookup(nameParts[i]);
        }
        // When this identifier is int.MinValue, styles are matched by name. Otherwise only the
        // numeric identifier is compared.
        styleIdentifier = NumberFormatter3.GetStyleIdentifier(d);
    }

    internal static RecordBase3 FindForRef(FieldStyleRef d, string e)
    {
        StyleReferenceFinder x = new StyleReferenceFinder(e, d.FetchDocument().Styles);
        return x.Find(d);
    }

    private RecordBase3 Find(FieldStyleRef d)
    {
        if (d.IsInHeaderFooter())
        {
            FindFromPage(d);
        }
        else
        {
            FindNearField((Field)d);
        }
        // result holds whatever the latest FindParagraph call stored, so it is null when the last
        // paragraph examined did not match.
        return result;
    }

    private void FindFromPage(FieldStyleRef d)
    {
        searchForward = !d.SearchFromBottom;
        SearchFromField(d);
    }

    protected override void ResetDirection()
    {
        searchForward = false;
    }

    protected override void ReverseDirection()
    {
        searchForward = true;
    }

    private void FindNearField(Field d)
    {
        // The backward search runs first; the forward search is tried only when the backward one
        // returns no paragraph.
        if (!TrySearch(d, false))
        {
            TrySearch(d, true);
        }
    }

    private bool TrySearch(Field d, bool e)
    {
        searchForward = e;
        return SearchFrom(d.Start.ParentParagraph, e, false) != null;
    }

    internal override Paragraph FindParagraph(Paragraph d)
    {
        // A null paragraph returns null without changing result.
        if (d == null)
        {
            return null;
        }

        result = MatchParagraph(d);

        if (result == null)
        {
            return null;
        }

        return result.GetParagraph();
    }

    private RecordBase3 MatchParagraph(Paragraph d)
    {
        // Paragraphs with no Body ancestor never match.
        if (d.GetAncestor(NodeType.Body) == null)
        {
            return null;
        }

        if (IsWholeParagraphMatch(d))
        {
            return RecordBase3.Create(d, searchForward);
        }

        // first is the matching run met first in the search direction, and last is the furthest
        // one in the same block. For runs [x,S,S,y], a forward scan gives first=1 and last=2,
        // while a backward scan gives first=2 and last=1.
        int first = -1;
        int i;
        bool atEmptyParagraph = false;
        int last = -1;
        // In a backward scan the paragraph mark is checked first. When atDocEnd is also true, the
        // first non-matching run ends the loop even before any match, so only runs next to the
        // mark count.
        atEmptyParagraph = !searchForward && HasMatchingMark(d);
        bool atDocEnd = atEmptyParagraph && CanEndSearch(d);

        int count, index;
        NodeCollection nodes = GetParagraphRuns(d);
        count = nodes.Count;

        for (i = 0; i < count; i++)
        {
            index = searchForward ? (i) : (count - 1) - (i);
            IParagraphSource node = (IParagraphSource)(object)nodes[index];

            if (IsMatchingRun(node))
            {
                last = index;
                if (first < 0)
                {
                    first = index;
                }
            }
            else
            {
                if ((first >= 0) || atDocEnd)
                {
                    break;
                }
            }
        }

        // In a forward scan the mark counts only if no run matched or the furthest match is the
        // last run. For example, with count=4, first=1 and last=3, furthest equals 3, so the mark
        // is checked.
        if (searchForward)
        {
            int furthest = System.Math.Max(first, last);
            atEmptyParagraph = ((furthest < 0) || (furthest == (count) - 1)) && HasMatchingMark(d);
            atDocEnd = atEmptyParagraph && CanEndSearch(d);
        }

        return RecordBase3.Create(d, first, last, searchForward, atDocEnd, atEmptyParagraph);
    }

    internal static NodeCollection GetParagraphRuns(Paragraph d)
    {
        return (NodeCollection)d.GetChildNodesOfTypes(new NodeType[4]
        {
            NodeType.Run,
            NodeType.Footnote,
            NodeType.FieldStart,
            NodeType.FieldEnd
        }, false);
    }

    private bool IsWholeParagraphMatch(Paragraph d)
    {
        return ((CanMatchParagraphStyle(d)) && (IsMatchingStyle((PropertyMap)d.GetParagraphAttributes(), true)));
    }

    private bool CanMatchParagraphStyle(Paragraph d)
    {
        // When searching forward, an empty end-of-cell paragraph cannot match as a whole
        // paragraph.
        return ((!searchForward) || (!IsEmptyTerminal(d)));
    }

    private static bool IsEmptyTerminal(Paragraph d)
    {
        return ((d.IsEndOfCell()) && (d.Runs.Count == 0));
    }

    private bool HasMatchingMark(Paragraph d)
    {
        return IsMatchingStyle((PropertyMap)d.GetParagraphBreakAttributes(), false);
    }

    /// <summary>
    /// This returns true outside a cell. Inside a cell it returns true only when another paragraph
    /// follows.
    /// </summary>
    private static bool CanEndSearch(Paragraph d)
    {
        if (d.ParentNode.NodeType != NodeType.Cell)
        {
            return true;
        }
        if (d.GetNextParagraph() != null)
        {
            return true;
        }

        return false;
    }

    private bool IsMatchingRun(IParagraphSource d)
    {
        return IsMatchingStyle((PropertyMap)d.GetRunAttributes(), false);
    }

    private bool IsMatchingStyle(PropertyMap d, bool e)
    {
        // Paragraph attributes are read at key 1000 and looked up as kind 0. Run and
        // paragraph-mark attributes are read at key 50 and looked up as kind 10.
        int key = e ? 1000 : 50;
        int styleId = (int)d.GetValueOrDefault(key);
        if (styleIdentifier != int.MinValue)
        {
            return styleIdentifier == styleId;
        }

        int kind = e ? 0 : 10;
        return IsMatch(styles.FindByIdentifier(styleId, kind));
    }

    /// <summary>
    /// The whole requested name is tried against the style's name, then its built-in name, then its
    /// aliases. Only if all of these fail must every separated part match either the name or an
    /// alias.
    /// </summary>
    private bool IsMatch(Style d)
    {
        if (IsMatchingName(d.Name))
        {
            return true;
        }
        if (IsMatchingName(d.GetBuiltinName()))
        {
            return true;
        }

        foreach (string s in d.GetAliases())
        {
            if (IsMatchingName(s))
            {
                return true;
            }
        }

        return MatchesAllParts(d);
    }

    private bool MatchesAllParts(Style d)
    {
        int i;
        string identifier;
        string fullyQualifiedName;
        string[] aliases = d.GetAliases();
        string name = d.Name;
        // When nameParts is empty the loop never runs, and the method returns true.
        for (i = 0; i < nameParts.Length; i++)
        {
            identifier = nameParts[i];
            fullyQualifiedName = lookupParts[i];
            if ((!MatchesEither(name, identifier, fullyQualifiedName)) && (!AnyMatches(aliases, identifier, fullyQualifiedName)))
            {
                return false;
            }
        }

        return true;
    }

    private bool IsMatchingName(string d)
    {
        return MatchesEither(d, styleName, lookupName);
    }

    private bool MatchesEither(string d, string e, string x)
    {
        return (NameEquals(d, e)) || (NameEquals(d, x));
    }

    private bool NameEquals(string d, string e)
    {
        // A null comparison name never matches. A name shared by more than one style is compared
        // ordinally and exactly; any other name is compared through StringHelper.AreEquivalent.
        if (e == null)
        {
            return false;
        }

        if (!IsAmbiguous(e))
        {
            return StringHelper.AreEquivalent(d, e);
        }

        return (d.Equals(e, System.StringComparison.Ordinal));
    }

    private bool AnyMatches(string[] d, string e, string x)
    {
        foreach (string s in d)
        {
            if (MatchesEither(s, e, x))
            {
                return true;
            }
        }

        return false;
    }

    internal override bool SearchForward
    {
        get
        {
            return (searchForward);
        }
    }

    internal override bool IsBeforeStart(Paragraph d)
    {
        // Returns true while searching backward, and also for a null paragraph.
        return !(SearchForward) || (d == null);
    }

    /// <summary>
    /// Results are cached per finder instance, so each name's scan of the style collection runs
    /// once per lookup.
    /// </summary>
    private bool IsAmbiguous(string d)
    {
        bool cached;
        if (ambiguityCache.TryGetValue(d, out cached))
        {
            return cached;
        }

        bool e = ComputeIsAmbiguous(d);
        ambiguityCache[d] = e;
        return e;
    }

    private bool ComputeIsAmbiguous(string d)
    {
        int matches = 0;
        foreach (Style e in styles)
        {
            if (HasName(e, d))
            {
                matches++;
            }

            // The scan stops at the second style carrying the name, since one more match cannot
            // change the result.
            if (matches > 1)
            {
                return true;
            }
        }

        return false;
    }

    private static bool HasName(Style d, string e)
    {
        if (StringHelper.Matches(e, d.Name))
        {
            return true;
        }

        foreach (string s in d.GetAliases())
        {
            if (StringHelper.Matches(e, s))
            {
                return true;
            }
        }

        return false;
    }

    private readonly System.Collections.Generic.Dictionary<string, bool> ambiguityCache = new System.Collections.Generic.Dictionary<string, bool>();

    private bool searchForward;
    private RecordBase3 result;
}
