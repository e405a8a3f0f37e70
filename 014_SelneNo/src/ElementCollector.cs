/*
 * Collects items passed to Accept. A BitStream2 becomes the new root, LayerChannelState items are
 * appended to elements, and GroupNode2 items are handed to the current root. PayloadBlock and any
 * other item are ignored.
 */
using System.Collections.Generic;

internal sealed class ElementCollector
{
    public readonly List<LayerChannelState> elements = new List<LayerChannelState>();
    internal int[] samples;
    private BitStream2 root = new BitStream2(null);

    public ElementCollector()
    {
    }

    public GroupNode2 GetRootContent()
    {
        return GetRoot().aodm();
    }

    public BitStream2 GetRoot()
    {
        return root;
    }

    public void SetRoot(BitStream2 value)
    {
        root = value;
    }

    public void Accept(InstanceState item)
    {
        if (item is BitStream2 newRoot) {
            SetRoot(newRoot);
            return;
        }

        switch (item) {
        case LayerChannelState state: {
            elements.Add(state);
            break;
        }

        case PayloadBlock _: {
            break;
        }

        case GroupNode2 group: {
            // Each group goes to whichever root is current at that moment. Groups accepted before
            // a new root arrives stay with the old root.
            GetRoot().aodn(group);
            break;
        }
        }
    }
}
