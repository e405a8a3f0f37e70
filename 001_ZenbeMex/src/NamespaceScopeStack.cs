/*
 * Tracks XML prefix-to-namespace mappings while nested elements are walked. The constructor builds
 * a default table from declarations on the node's owner chain. Each PushScope copies the current
 * top table, or the defaults when the stack is empty, and layers the context's declarations over
 * it; PopScope drops it. Lookups always use the top table, so a scope must be pushed before
 * IsPrefixKnown or EnsureDefaultPrefix is called.
 */
using System;
using System.Collections.Generic;

internal sealed class NamespaceScopeStack
{
    private readonly Stack<SortedStringList<string>> _contextABBREVs = new Stack<SortedStringList<string>>();
    private readonly SortedStringList<string> _defABBREVs;

    internal NamespaceScopeStack(LayoutNode6 node)
    {
        _defABBREVs = new SortedStringList<string>(false);

        // Owners are visited nearest first without overwriting, so a nearer declaration of a
        // prefix beats one further up.
        for (SourceDocument owner = node.GetOwner(); owner != null; owner = owner.GetOwner())
            AddDeclarations(_defABBREVs, owner.axjz(), false);

        if (!_defABBREVs.ContainsKey("xml"))
            _defABBREVs.Add("xml", "http://www.w3.org/XML/1998/namespace");
    }

    internal void PushScope(SourceDocument context)
    {
        SortedStringList<string> abbrevs = new SortedStringList<string>(false);
        abbrevs.AppendAll(_contextABBREVs.Count != 0 ? CurrentScope() : _defABBREVs);

        AddDeclarations(abbrevs, context.axjz(), true);

        _contextABBREVs.Push(abbrevs);
    }

    internal void PopScope()
    {
        _contextABBREVs.Pop();
    }

    internal bool IsPrefixKnown(string name)
    {
        // Unprefixed names always count as known, and so does the xml prefix; "a:b" is known only
        // if "a" is in the top scope.
        int p = name.IndexOf(':');
        if (p != -1)
        {
            string prefix = name.Substring(0, p);
            if (!StringHelper.dwli(prefix, "xml") && !CurrentScope().ContainsKey(prefix))
                return false;
        }

        return true;
    }

    public void EnsureDefaultPrefix()
    {
        if (!CurrentScope().ContainsKey("xmlns"))
            CurrentScope().Add("xmlns", "http://www.w3.org/2000/xmlns/");
    }

    private static void AddDeclarations(SortedStringList<string> abbrevs, ipb attributes, bool overwrite)
    {
        foreach (NameKey attr in attributes)
        {
            string name = attr.GetFirst();
            if (name.StartsWith("xmlns", StringComparison.OrdinalIgnoreCase))
            {
                // Substring(6) drops the "xmlns:" start, so "xmlns:p" yields the prefix p. A bare
                // "xmlns" leaves an empty prefix and is skipped.
                string ns = name.Length > 6 ? name.Substring(6) : string.Empty;
                if (ns.Length == 0)
                    continue;

                if (overwrite || !abbrevs.ContainsKey(ns))
                    abbrevs[ns] = attr.GetSecond();
            }
        }
    }

    private SortedStringList<string> CurrentScope()
    {
        return _contextABBREVs.Peek();
    }
}
