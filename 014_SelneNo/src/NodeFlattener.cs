/*
 * Walks a tree depth-first with an explicit stack instead of recursion. Top-level items that are
 * fwt are pushed but never yielded themselves.
 */
using System.Collections.Generic;

internal static class NodeFlattener
{
    public static IEnumerable<akf> Flatten(jha nodes)
    {
        var pending = new Stack<fwt>();
        for (int i = 0; i < nodes.__n9e7d659ec2955fa0c2f197ba(); i++)
        {
            fwt group = nodes[i] as fwt;
            if (group != null)
            {
                pending.Push(group);
            }
        }

        // Each popped group yields its children in index order and pushes child groups, so
        // later-pushed groups are expanded first.
        while (pending.Count > 0)
        {
            fwt current = pending.Pop();
            for (int j = 0; j < current.__n9e7d659ec2955fa0c2f197ba(); j++)
            {
                akf child = current[j];
                fwt childGroup = child as fwt;
                if (childGroup != null)
                {
                    pending.Push(childGroup);
                }
                yield return child;
            }
        }
    }
}
