/*
 * Represents a CSS @media rule: its child rules are written between braces after its
 * comma-separated media list. ToCssString renders through WriteCss into a pooled builder, and
 * every Equals overload passes both rules to AreEqual.
 */
using System;
using System.IO;
using System.Text;

internal sealed class MediaRule2 : CompositeNode2, System.IEquatable<MediaRule2>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private CommaSeparatedList mediaList;

    public override string Name
    {
        get { return "@media"; }
    }

    public override CssRuleKind RuleType
    {
        get { return CssRuleKind.Media; }
    }

    public CommaSeparatedList MediaList
    {
        get { return mediaList; }
        set { mediaList = value; }
    }

    public override string ToCssString(IStringAttributes attributes)
    {
        StringBuilder builder = StringBuilderPool.Rent();
        StringWriter writer = new StringWriter(builder);
        try
        {
            WriteCss(attributes, writer);
        }
        finally
        {
            writer.Dispose();
        }
        return StringBuilderPool.Return(builder);
    }

    public override void WriteCss(IStringAttributes attributes, TextWriter writer)
    {
        // With preserved formatting the rule gets one tab for each nesting level below the first,
        // so level 2 gives one tab. Without it there is no indent and no newline after the opening
        // brace.
        string indent = attributes.GetIsPreserved() ? new string('\t', GetNestingLevel() - 1) : string.Empty;
        writer.Write(indent);
        writer.Write('@');
        writer.Write("media");
        writer.Write(' ');
        writer.Write(mediaList.ToString());
        writer.Write(' ');
        writer.Write("{ ");
        if (attributes.GetIsPreserved())
        {
            writer.WriteLine();
        }
        // Children write themselves; the closing brace reuses the same indent as the opening line.
        WriteChildren(attributes, writer);
        writer.Write(indent);
        writer.Write('}');
    }

    /// <summary>
    /// The same reference, including both null, gives true; exactly one null gives false. Otherwise
    /// the parents and the child collections must be the same objects, and the media lists must
    /// satisfy SequenceSetEquals.
    /// </summary>
    public static bool AreEqual(MediaRule2 first, MediaRule2 second)
    {
        if ((object)first == (object)second)
        {
            return true;
        }

        if (second == null || first == null)
        {
            return false;
        }

        return ((object)first.GetParent() == (object)second.GetParent()) && ((object)first.Children() == (object)second.Children()) && SequenceUtilities.SequenceSetEquals<MediaQueryContent>(first.mediaList, second.mediaList);
    }

    /// <summary>
    /// A rule of another type casts to null and so compares unequal.
    /// </summary>
    public override bool Equals(AtRule other)
    {
        return AreEqual(this, other as MediaRule2);
    }

    public bool Equals(MediaRule2 other)
    {
        return AreEqual(this, other);
    }

    public override bool Equals(object other)
    {
        return AreEqual(this, other as MediaRule2);
    }
}
