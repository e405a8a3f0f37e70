/*
 * Base element holding an optional label and a lazily created list of name/value pairs.
 */
using System.Collections.Generic;
using ZenbeMex;

internal abstract class LabeledNode : ElementBase
{
    protected LabeledNode()
    {
    }

    /// <summary>
    /// Subclasses may vary the label by CacheContext, but the base ignores the context.
    /// </summary>
    internal virtual string GetLabelForContext(CacheContext context)
    {
        return GetLabel();
    }

    /// <summary>
    /// adds new list element
    /// </summary>
    /// <param name="name"> key </param>
    /// <param name="value"> value </param>
    internal void AddPair(string name, string value)
    {
        // The list is created on the first AddPair, so GetPairs returns null until then. Duplicate
        // names are all kept.
        if (GetPairs() == null)
        {
            SetPairs(new List<StringPair>());
        }
        GetPairs().Add(new StringPair(name, value));
    }

    internal string GetLabel()
    {
        return mLabel;
    }

    internal void SetLabel(string label)
    {
        mLabel = label;
    }

    protected List<StringPair> GetPairs()
    {
        return mPairs;
    }

    private void SetPairs(List<StringPair> pairs)
    {
        mPairs = pairs;
    }

    private string mLabel;
    private List<StringPair> mPairs;
}
