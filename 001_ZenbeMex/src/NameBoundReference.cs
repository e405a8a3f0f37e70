/*
 * Resolves a named reference to a link target. The target comes either from a MarkdownLinkTarget
 * that is the next sibling, or through a symbol table keyed by upper-cased text. When binding
 * fails, TryResolve pushes the node onto a shared stack so that a later bracketed continuation can
 * pop it, bind it with the continuation's key and pass on its lookup name. Once set, lookupName
 * replaces the node's text as the key and feeds GetBracketedName.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

internal abstract class NameBoundReference : CompositeNode4
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string lookupName;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Binding binding;

    protected abstract string GetName();

    protected NameBoundReference()
    {
    }

    /// <summary>
    /// Returns true in two cases only. One is a non-empty continuation that bound and has a pending
    /// node to pop; that node is bound with this key and takes this lookupName. The other is an
    /// empty continuation whose own bind failed. Every other path returns false.
    /// </summary>
    internal bool TryResolve(Dictionary<string, Binding> symbols, Stack<NameBoundReference> nodes)
    {
        if (TryBind(GetKey(), symbols))
        {
            if (IsContinuation() && nodes.Count > 0)
            {
                NameBoundReference parent = nodes.Pop();
                parent.TryBind(GetKey(), symbols);
                parent.SetLookupName(lookupName);

                return true;
            }
        }
        else
        {
            if (IsEmptyContinuation())
            {
                return true;
            }

            nodes.Push(this);
            // Cleared so that the key falls back to the node's text until a continuation sets a
            // name through SetLookupName.
            lookupName = string.Empty;
        }

        return false;
    }

    internal bool HasTarget()
    {
        return GetTarget() != null;
    }

    internal void SetLookupName(string value)
    {
        lookupName = value;
    }

    internal void AppendDescription()
    {
        // Makes sure a first child exists, so the fragment test below has something to rewrite.
        if (GetChildCount() == 0)
            AppendChild(new InlineFragment(string.Empty));

        if (this[0] is InlineFragment runPr)
        {
            // Rewrites the first fragment's text with a format from the string table. The format
            // is filled with GetName(), the fragment's current content and a closing bracket.
            runPr.TryMatchText(string.Format(StringTable2.Lookup(-2076746066), GetName(),
                runPr.GetContent(), ']'),
                0);
        }
    }

    internal string GetBracketedName()
    {
        if (StringHelper.IsValid(lookupName))
            return string.Format(StringTable2.Lookup(-2076746066), '[', lookupName, ']');

        return string.Empty;
    }

    private bool TryBind(string symbolIdentifier, Dictionary<string, Binding> symbols)
    {
        // A direct next-sibling target counts as bound without consulting the symbol table.
        return GetDirectTarget() != null ? true : symbols.TryGetValue(symbolIdentifier, out binding);
    }

    private bool IsContinuation()
    {
        return IsBracketed() && StringHelper.IsValid(GetText());
    }

    private bool IsEmptyContinuation()
    {
        return IsBracketed() && !StringHelper.IsValid(GetText());
    }

    /// <summary>
    /// True only when there is no direct target, the previous sibling is a BracketedLinkRule or an
    /// ImageShapeInserter, and the next sibling is not a BracketedLinkRule. Brackets on both sides,
    /// or on neither side, give false.
    /// </summary>
    private bool IsBracketed()
    {
        if (GetDirectTarget() != null)
            return false;

        BracketedLinkRule switchArg1 = this.GetPreviousSibling() as BracketedLinkRule;
        ImageShapeInserter displaceArg1 = this.GetPreviousSibling() as ImageShapeInserter;
        BracketedLinkRule nestAssertNotNullTo = this.GetNextSibling() as BracketedLinkRule;
        if (((switchArg1 != null || displaceArg1 != null) && nestAssertNotNullTo != null) ||
            (switchArg1 == null && displaceArg1 == null && nestAssertNotNullTo == null))
        {
            return false;
        }

        return switchArg1 != null || displaceArg1 != null;
    }

    /// <summary>
    /// A direct target comes first, then the bound symbol's target, and otherwise null.
    /// </summary>
    internal MarkdownLinkTarget GetTarget()
    {
        if (GetDirectTarget() == null)
        {
            if (binding == null)
                return null;

            return binding.GetTarget();
        }

        return GetDirectTarget();
    }

    private MarkdownLinkTarget GetDirectTarget()
    {
        return this.GetNextSibling() as MarkdownLinkTarget;
    }

    private string GetKey()
    {
        // Upper-casing with the invariant culture makes the key the same regardless of the current
        // culture; for example, "Foo" and "FOO" give one key.
        if (!StringHelper.IsValid(lookupName))
            return GetText().ToUpper(CultureInfo.InvariantCulture);

        return lookupName.ToUpper(CultureInfo.InvariantCulture);
    }
}
