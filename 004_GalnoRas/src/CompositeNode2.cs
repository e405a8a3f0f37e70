using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Base for style sheet rules that hold nested rules.
/// </summary>
internal abstract class CompositeNode2 : ChainNode, IPlacedElement, AtRule, CssRule, ICssValue, IEquatable<AtRule>
{
    public abstract bool Equals(AtRule other);

    public abstract CssRuleKind RuleType();

    public abstract string CssText();

    public abstract string ToCssString(IStringAttributes attributes);

    public abstract void WriteCss(IStringAttributes attributes, TextWriter writer);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<CssRule> _children = new List<CssRule>();

    protected CompositeNode2()
    {
    }

    public List<CssRule> Children()
    {
        return _children;
    }

    /// <summary>
    /// Children are separated by a newline when preserved and by a space otherwise, and the same
    /// separator also follows the last child. An empty list writes nothing. Every child must
    /// implement ICssValue or the cast throws.
    /// </summary>
    protected void WriteChildren(IStringAttributes attributes, TextWriter writer)
    {
        if (Children().Count == 0)
        {
            return;
        }

        for (int i = 0; i < Children().Count - 1; i++)
        {
            ((ICssValue)Children()[i]).WriteCss(attributes, writer);
            if (attributes.GetIsPreserved())
            {
                writer.WriteLine();
            }
            else
            {
                writer.Write(' ');
            }
        }

        ((ICssValue)Children()[Children().Count - 1]).WriteCss(attributes, writer);
        if (attributes.GetIsPreserved())
        {
            writer.WriteLine();
            return;
        }

        writer.Write(' ');
    }
}
