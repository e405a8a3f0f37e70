/*
 * Represents a CSS-style rule made of one selector and a declaration block, both of which must be
 * non-null. The selector is always stored wrapped in a one-element GroupedSelector. Serialization
 * writes the selector followed by the declarations in braces, and in pretty mode indents with tabs
 * according to the node depth. Equality compares the selectors with SelectorEqualityComparer2 and
 * the declaration blocks with their Equals.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class SelectorRule : ListNodeBase, CssRule2, ITextSerializer, IEquatable<SelectorRule>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private GroupedSelector selector;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DeclarationBlock declarationBlock;

    public SelectorRule(ISelector selector, DeclarationBlock declarationBlock)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(nameof(selector));
        }
        if (declarationBlock == null)
        {
            throw new ArgumentNullException(nameof (declarationBlock));
        }
        // Because of this wrapping, GetSelector returns the GroupedSelector, not the instance
        // passed in.
        this.selector = new GroupedSelector(new ISelector[]
        {
            selector
        });
        this.declarationBlock = declarationBlock;
    }

    public ISelector GetSelector()
    {
        return this.selector;
    }

    public void SetSelector(ISelector value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }
        this.selector = new GroupedSelector(new ISelector[] {value});
    }

    public DeclarationBlock GetDeclarationBlock()
    {
        return this.declarationBlock;
    }

    public void SetDeclarationBlock(DeclarationBlock value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(nameof(value));
        }
        this.declarationBlock = value;
    }

    public string ToString(FormatOptions detail)
    {
        // The StringWriter writes into the pooled builder and is closed before Return, which gives
        // the builder back and yields the collected text.
        StringBuilder stringBuilder = StringBuilderPool2.Rent();
        using (var stringWriter = new StringWriter(stringBuilder))
        {
            this.ToString(detail, stringWriter);
        }
        return StringBuilderPool2.Return(stringBuilder);
    }

    public void ToString(FormatOptions detail, TextWriter textWriter)
    {
        // The indent is CountNodes minus one tabs, so a depth of 3 gives two tabs. In pretty mode
        // CountNodes must be at least 1, or the string constructor throws.
        string indent = detail.IsPretty() ? new string('\t', this.CountNodes() - 1) : string.Empty;
        textWriter.Write(indent);
        textWriter.Write(this.GetSelector().ToString());
        textWriter.Write(" { ");
        // An empty block prints as the selector followed by "{ }" on one line, with no trailing
        // indent.
        if (declarationBlock.IsEmpty())
        {
            textWriter.Write('}');
            return;
        }
        if (detail.IsPretty()) textWriter.WriteLine();
        // Every declaration must implement ITextSerializer and gets the rule's indent before it.
        foreach (IVersionedItem declaration in declarationBlock)
        {

            textWriter.Write(indent);
            ((ITextSerializer)declaration).ToString(detail, textWriter);
        }
        textWriter.Write(indent);
        textWriter.Write("}");
    }

    internal static bool AreEqual(SelectorRule a, SelectorRule b)
    {
        // Reference equality covers both the same instance and two nulls.
        if ((object) a == (object) b)
        {
            return true;
        }
        if ((object) a == null || (object) b == null)
        {
            return false;
        }
        if (!SelectorEqualityComparer2.SelectorsEqual(a.GetSelector(), b.GetSelector()))
        {
            return false;
        }
        // The constructor and setters forbid null, so the declaration block can be compared
        // directly.
        if (!a.GetDeclarationBlock().Equals(b.GetDeclarationBlock()))
        {
            return false;
        }
        return true;
    }

    #region Implementation of IEquatable<SelectorRule>

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <returns>
    /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
    /// </returns>
    /// <param name="other">An object to compare with this object.</param>
    public bool Equals(SelectorRule other)
    {
        return AreEqual(this, other);
    }
    #endregion

    #region Overrides of Object

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <returns>
    /// true if the specified object is equal to the current object; otherwise, false.
    /// </returns>
    /// <param name="obj">An object to compare with this object.</param>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object) this == obj)
        {
            return true;
        }
        // Other types are never equal; a SelectorRule goes through AreEqual.
        return obj is SelectorRule && Equals((SelectorRule)obj);
    }
    #endregion
}
