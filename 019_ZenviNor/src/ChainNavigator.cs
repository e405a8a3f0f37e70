/*
 * Answers whether a history entry's next sibling inside its parent container is itself a history
 * entry with a current value. HasChainedSuccessor casts the entry to its node type, takes its
 * parent and asks FindNextSibling for the child right after it. A parent that is not a container,
 * a last or unfound child, or a sibling that is not a history entry all yield false.
 */
using System;

static class ChainNavigator
{
    public static bool HasChainedSuccessor(IHistoryEntry node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923683867));
        }
        NodeBase5 rootGroup = (NodeBase5)node;

        ContainerElement container = rootGroup.GetParent() as ContainerElement;
        while (container != null)
        {
            IHistoryEntry successor = FindNextSibling(container, rootGroup) as IHistoryEntry;
            // The body returns on its first pass, so this loop acts as a single test.
            while (successor != null)
            {
                return successor.GetCurrent() != null;
            }
            return false;
        }
        return false;
    }

    private static NodeBase5 FindNextSibling(ContainerElement container, NodeBase5 rootGroup)
    {
        for (int i = 0; i < container.ChildCount(); i++)
        {
            if (container[i].Equals(rootGroup))
            {
                if (i < container.ChildCount() - 1)
                {
                    return container[i + 1];
                }
                else
                {
                    return null;
                }
            }
        }
        return null;
    }
}
