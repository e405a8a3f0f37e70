/*
 * Resolves the style options that apply to a node. The constructor sorts the instructions: options
 * of an instruction with a named-reference operand are registered under the normalized name, and
 * its remaining operands, if any, form a filtered entry; instructions without references become
 * entries unchanged. Resolve first gathers the options bound to the node's name attribute, then
 * adds every entry that matches the node. Registration and lookup share NormalizeKey, so both
 * agree on case handling.
 */
using System.Collections.Generic;

/// <summary>
/// Resolves the style rules that apply to a node, including rules bound to a named reference.
/// </summary>
internal sealed class StyleResolver
{
    internal StyleResolver(ICollection<FieldInstruction2> instructions, MatchContext matchContext)
    {
        mMatchContext = matchContext;
        List<StyleResolverEntry> entries = new List<StyleResolverEntry>(instructions.Count);

        foreach (FieldInstruction2 instruction in instructions)
        {
            if (RegisterReferences(instruction))
            {
                // An instruction whose only operand is a reference adds no entry; it acts only
                // through its registered name.
                if (instruction.GetOperands().Length > 1)
                {
                    List<ChildNode> operands = new List<ChildNode>();
                    foreach (ChildNode operand in instruction.GetOperands())
                    {
                        if (!(operand is NamedReference2))
                            operands.Add(operand);
                    }

                    // If every operand was a reference, no filtered entry is created.
                    if (operands.Count > 0)
                    {
                        FieldInstruction2 filtered = new FieldInstruction2(operands.ToArray(), instruction.GetOptions());
                        entries.Add(new StyleResolverEntry(filtered, matchContext));
                    }
                }
            }
            else
            {
                entries.Add(new StyleResolverEntry(instruction, matchContext));
            }
        }

        mEntries = entries.ToArray();
    }

    internal ResolvedStyle Resolve(INode2 node)
    {
        ResolvedStyle style = ResolveReferences(node);

        foreach (StyleResolverEntry entry in mEntries)
        {
            // A null result means this entry does not match the node.
            List<ChildNode> matched = entry.Match(node);
            if (matched != null)
            {
                if (style == null)
                    style = new ResolvedStyle();
                style.Add(matched, entry.GetOptions());
            }
        }

        if (style == null)
            style = ResolvedStyle.Empty;

        return style;
    }

    /// <summary>
    /// Resets every entry; no state is kept in this class itself besides the entries and the
    /// reference map.
    /// </summary>
    internal void Refresh()
    {
        foreach (StyleResolverEntry entry in mEntries)
            entry.Reset();
    }

    private bool RegisterReferences(FieldInstruction2 instruction)
    {
        bool hasReferences = false;

        foreach (ChildNode operand in instruction.GetOperands())
        {
            if (operand is NamedReference2)
            {
                NamedReference2 reference = (NamedReference2)operand;
                string key = NormalizeKey(reference.GetName());

                List<PropertyBag5> options;
                if (!mReferencedOptions.TryGetValue(key, out options))
                {
                    options = new List<PropertyBag5>();
                    mReferencedOptions.Add(key, options);
                }

                // Each reference operand adds the instruction's options again, so two references
                // to the same name register the same options twice.
                options.Add(instruction.GetOptions());
                hasReferences = true;
            }
        }

        return hasReferences;
    }

    private ResolvedStyle ResolveReferences(INode2 node)
    {
        ResolvedStyle style = null;
        string key = node.GetAttribute(StringTable2.Lookup(-2076903949));

        if (key != null)
        {
            key = NormalizeKey(key);

            List<PropertyBag5> options;
            if (mReferencedOptions.TryGetValue(key, out options))
            {
                style = new ResolvedStyle();
                // One synthetic reference built from the normalized key is used as the matched
                // node for every option registered under that name.
                NamedReference2 reference = new NamedReference2(key);
                foreach (PropertyBag5 option in options)
                {
                    List<ChildNode> matched = new List<ChildNode>() { reference };
                    style.Add(matched, option);
                }
            }
        }

        return style;
    }

    /// <summary>
    /// Lowercases with the invariant culture only in case-insensitive mode; there, "Note" and
    /// "NOTE" both become "note".
    /// </summary>
    private string NormalizeKey(string key)
    {
        if (mMatchContext != MatchContext.CaseInsensitive)
            return key;

        return key.ToLowerInvariant();
    }

    private readonly StyleResolverEntry[] mEntries;
    private readonly MatchContext mMatchContext;
    private readonly Dictionary<string, List<PropertyBag5>> mReferencedOptions = new Dictionary<string, List<PropertyBag5>>();
}
