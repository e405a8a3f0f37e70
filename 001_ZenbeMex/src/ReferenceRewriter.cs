/*
 * Rewrites evaluator lists for string matching: each NamedFieldEvaluator may be swapped for a
 * field-value evaluator or a TableReader mapper, as three flags allow. The parameterless
 * constructor turns text-merge quoting off and the other two flags on. TryMatchChar never matches.
 */
using System;
using System.Collections.Generic;
using System.Text;
internal sealed class ReferenceRewriter : IStringMatcher
{
    internal ReferenceRewriter() : this(false)
    {
    }
    internal ReferenceRewriter(bool quoteAsTextMergeField) : this(quoteAsTextMergeField, true, true)
    {
    }
    internal ReferenceRewriter(bool quoteAsTextMergeField, bool quoteAsMergeFormattingInstruction, bool quoteAsSeqIdentifiers)
    {
        this.quoteAsTextMergeField = quoteAsTextMergeField;
        this.quoteAsMergeFormattingInstruction = quoteAsMergeFormattingInstruction;
        this.quoteAsSeqIdentifiers = quoteAsSeqIdentifiers;
    }
    System.Collections.Generic.List<object> IStringMatcher.FilterList(System.Collections.Generic.List<object> l, ioz o)
    {
        if (l.Count == 0)
            return l;
        // With both list flags off, no replacement is possible, so the input list itself is
        // returned rather than a copy.
        if (!quoteAsMergeFormattingInstruction && !quoteAsSeqIdentifiers)
            return l;

        List<object> l2 = new List<object>(l.Count);
        foreach (var t in l)
        {
            if (t is NamedFieldEvaluator named)
            {
                IElementMapper o2 = ResolveMapper(named.Expression(), o);
                if (o2 != null)
                {
                    l2.Add(o2);
                    continue;
                }
            }

            l2.Add(t);
        }

        return l2;
    }
    lnx IStringMatcher.FilterItem(lnx l, ioz o, string s)
    {
        // Only a single-entry item is rewritten. A lone NamedFieldEvaluator becomes a
        // FieldValueEvaluator over its expression when quoteAsTextMergeField is set; otherwise it
        // becomes a NamedFieldEvaluator built from s.
        if (l.cral() == 1)
        {
            var t = l.crak();
            if (t is NamedFieldEvaluator named)
            {
                IElementMapper t2 = quoteAsTextMergeField ? new FieldValueEvaluator(o, named.Expression()) : new NamedFieldEvaluator(s);
                t = t2;
            }

            l.crak(t);
        }
        return l;
    }
    bool IStringMatcher.TryMatchChar(char c, string l, int i, StringBuilder stringBuilder)
    {
        return false;
    }
    private IElementMapper ResolveMapper(string l, ioz o)
    {
        IElementMapper t = quoteAsSeqIdentifiers ? TableReader.CreateFromSource(o, l, false) : null;
        // A name that starts with a digit skips the cbav lookup and gets the TableReader mapper,
        // or null when sequence quoting is off. A null result makes FilterList keep the original
        // entry.
        if (StringHelper.IsValid(l) && char.IsDigit(l[0]))
            return t;
        if (quoteAsMergeFormattingInstruction && o.cbav(l))
            return new FieldValueEvaluator(o, l);
        return t;
    }
    private readonly bool quoteAsTextMergeField;
    private readonly bool quoteAsMergeFormattingInstruction;
    private readonly bool quoteAsSeqIdentifiers;
}
