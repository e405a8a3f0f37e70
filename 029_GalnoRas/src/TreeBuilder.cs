/*
 * Repairs tag nesting in a flat node list. Start tags are pushed on a stack unless they are
 * inverted, and each end tag is matched against the stack by label, ignoring case. An unmatched
 * end tag is removed. An end tag that closes over unclosed tags gets end tags for them inserted
 * before it. Start tags still open at the end get end tags appended. All insertions and removals
 * wait until the loop is over, because the tree is still being enumerated.
 */
using System;
using System.Collections.Generic;

internal static class TreeBuilder
{
    internal static void BuildTree(NodeList tree)
    {
        if (tree == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678674393));
        }

        var stack = new Stack<ItemSelection>();
        List<ItemSelection> temp = new List<ItemSelection>();
        List<NamedItem2> results = new List<NamedItem2>();
        var pSourceTagName = new List<System.Collections.Generic.KeyValuePair<NamedItem2, List<string>>>();

        foreach (var node in tree)
        {
            // In the same pass, text nodes have one looked-up substring replaced by another.
            if (node is NamedTextNode atomicValue && atomicValue.GetText().Contains(StringTable.Lookup(678437563)))
            {
                atomicValue.SetText(atomicValue.GetText().Replace(StringTable.Lookup(678437563), StringTable.Lookup(678674390)));
            }

            if (node is ItemSelection starttag)
            {
                if (!starttag.IsInverted())
                {
                    stack.Push(starttag);
                }
            }
            else if (node is NamedItem2 endtag)
            {
                // An end tag that arrives while nothing is open is queued for removal.
                if (stack.Count == 0)
                {
                    results.Add(endtag);
                }
                else if (stack.Count > 0 && string.Equals(stack.Peek().GetLabel(), endtag.GetLabel(), StringComparison.OrdinalIgnoreCase))
                {
                    if (!stack.Peek().IsInverted())
                    {
                        var se = stack.Pop();
                        endtag.TryRename(se.GetLabel());
                    }
                    else
                    {
                        results.Add(endtag);
                    }
                }
                else
                {
                    temp.Clear();
                    bool foundMatch = false;

                    // Pops until a label matches; the popped tags are the unclosed ones inside it.
                    // For example, open a, b, c followed by end a pops c and b, and end tags for c
                    // and then b are later inserted before end a.
                    while (stack.Count > 0)
                    {
                        var top = stack.Pop();
                        if (top.GetLabel().Equals(endtag.GetLabel(), StringComparison.OrdinalIgnoreCase))
                        {
                            endtag.TryRename(top.GetLabel());
                            foundMatch = true;
                            var strList = temp.ConvertAll(a => a.GetLabel());
                            pSourceTagName.Add(new KeyValuePair<NamedItem2, List<string>>(endtag, strList));
                            break;
                        }
                        else
                        {
                            temp.Add(top);
                        }
                    }

                    if (!foundMatch)
                    {
                        // With no match, the popped tags are pushed back in their original order
                        // and the stray end tag is queued for removal.
                        for (int z = temp.Count - 1; z >= 0; z--)
                        {
                            stack.Push(temp[z]);
                        }
                        results.Add(endtag);
                    }
                }
            }
        }

        foreach (var pair in pSourceTagName)
        {
            foreach (string str in pair.Value)
            {
                var newNodeFromEndTag = new NamedItem2(null, null, str, false);
                tree.InsertNodeBefore(newNodeFromEndTag, pair.Key);
            }
        }

        foreach (var node in results)
        {
            tree.RemoveNode(node);
        }

        // Insert possibly missing end tags at end of the DOM segment
        while (stack.Count > 0)
        {
            var openTag = stack.Pop();
            // Popping returns the innermost open tag first, so the appended end tags close in the
            // correct nested order.
            var processedToken = new NamedItem2(null, tree.Last(), openTag.GetLabel(), false);
            tree.AppendNode(processedToken);
        }
    }
}
