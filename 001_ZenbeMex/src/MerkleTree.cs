/*
 * Builds and checks a layered hash-tree path over a message. The constructor computes the single
 * top-layer tree's root from the secret seed. Emit climbs cbyg layers from the bottom: at each
 * layer it makes a SegmentedBuffer2 holding one leaf value and cbyk sibling nodes, then passes
 * that layer's recomputed root up as the message of the layer above. Verify repeats the same climb
 * from supplied segments and compares the final root. Before each hash, AddressBuilder is given
 * the layer and tree index, so Emit and Verify must set them in the same order.
 */
using System;
using System.Collections.Generic;

internal sealed class MerkleTree
{
    /// <summary>
    /// Emit reads this field. When it is null, Root stays null; Verify does not use it.
    /// </summary>
    private byte[] secretSeed;
    private byte[] publicSeed;
    private TreeParameters parameters;
    private HashEngine hashEngine;
    internal byte[] Root;

    internal MerkleTree(TreeParameters treeParameters, byte[] secret, byte[] seed)
    {
        secretSeed = secret;
        publicSeed = seed;
        parameters = treeParameters;
        hashEngine = new HashEngine(treeParameters);

        AddressBuilder address = new AddressBuilder();
        // Starts at the top layer (cbyg - 1) and tree 0, because Root belongs to the single tree
        // at the top.
        address.dzth(treeParameters.cbyg - 1u);
        address.dzth(0ul);

        // Without a secret no leaves can be computed, so Root is left null.
        if (secret != null)
        {
            Root = ComputeRoot(secret, seed, address);
        }
        else
        {
            Root = null;
        }
    }

    /// <summary>
    /// offset advances past each segment copied, so output needs room for cbyg segments from the
    /// starting offset.
    /// </summary>
    internal void Emit(byte[] message, ulong treeIndex, uint leafIndex, byte[] output, ref int offset)
    {
        AddressBuilder address = new AddressBuilder();
        address.dzth(0u);
        address.dzth(treeIndex);

        uint layer;
        SegmentedBuffer2 segment = BuildSegment(message, secretSeed, leafIndex, publicSeed, address);

        // Holds one segment per layer, bottom layer first, and output receives them in this order.
        SegmentedBuffer2[] segments = new SegmentedBuffer2[(int)parameters.cbyg];
        segments[0] = segment;

        address.dzth(0u);
        address.dzth(treeIndex);

        int i;
        byte[] root = ComputeRootFromPath(leafIndex, segment, message, publicSeed, address);
        for (layer = 1; layer < parameters.cbyg; layer++)
        {
            // The low cbyk bits of treeIndex choose the leaf in the next layer's tree, and the
            // remaining bits choose that tree. For example, with cbyk = 3 and treeIndex = 45
            // (binary 101101), the leaf is 5 and the new treeIndex is 5.
            leafIndex = (uint)((long)treeIndex & ((1 << (int)parameters.cbyk) - 1));
            treeIndex >>= (int)parameters.cbyk;

            address.dzth(layer);
            address.dzth(treeIndex);

            segment = BuildSegment(root, secretSeed, leafIndex, publicSeed, address);
            segments[layer] = segment;
            // The top layer's root is not needed for output, so it is not recomputed.
            if (layer < parameters.cbyg - 1)
            {
                root = ComputeRootFromPath(leafIndex, segment, root, publicSeed, address);
            }
        }

        for (i = 0; i < segments.Length; i++)
        {
            segments[i].CopyTo(output, ref offset);
        }
    }

    /// <summary>
    /// Hashes the whole tree of height cbyk, starting from leaf 0.
    /// </summary>
    private byte[] ComputeRoot(byte[] secret, byte[] seed, AddressBuilder address)
    {
        return ComputeSubtreeRoot(secret, 0u, (int)parameters.cbyk, seed, address);
    }

    /// <summary>
    /// Rebuilds a tree root from one leaf and its sibling path. The leaf value comes from
    /// hashEngine.cpbw over the segment header and the message; each level then combines node with
    /// path[height] through parameters.cbyn, overwriting node in place.
    /// </summary>
    private byte[] ComputeRootFromPath(uint leafIndex, SegmentedBuffer2 segment, byte[] message, byte[] seed, AddressBuilder parent)
    {
        AddressBuilder address = new AddressBuilder(parent);
        address.dzti(0u);
        address.dztm(leafIndex);
        uint height;
        byte[] node;
        byte[][] path;
        byte[] header = segment.GetHeader();
        path = segment.GetChunks();
        node = new byte[parameters.cbya];
        hashEngine.cpbw(header, message, seed, address, node);
        address.dzti(2u);
        address.dztk(leafIndex);
        for (height = 0; height < parameters.cbyk; height++)
        {
            address.dztj((uint)(height + 1));
            address.dztk(leafIndex >> (int)(height + 1));
            // Bit height of leafIndex tells whether node is a left (0) or right (1) child. For
            // example, leafIndex = 5 (binary 101) puts node on the right at heights 0 and 2 and on
            // the left at height 1.
            if ((leafIndex / (1u << (int)height)) % 2 == 0)
            {
                parameters.cbyn(seed, address, node, path[height], node);
            }
            else
            {
                parameters.cbyn(seed, address, path[height], node, node);
            }
        }
        return node;
    }

    /// <summary>
    /// Collects the cbyk sibling subtree roots for leafIndex and the leaf value for message, and
    /// returns them together as a SegmentedBuffer2.
    /// </summary>
    private SegmentedBuffer2 BuildSegment(byte[] message, byte[] secret, uint leafIndex, byte[] seed, AddressBuilder parent)
    {
        byte[][] path = new byte[(int)parameters.cbyk][];
        AddressBuilder address = new AddressBuilder(parent);
        address.dzti(2u);
        address.dzth(parent.dzth());
        address.dzth(parent.dzti());
        for (int height = 0; height < parameters.cbyk; height++)
        {
            // The sibling subtree at height h starts at ((leafIndex >> h) ^ 1) << h. For leafIndex
            // = 5 this gives start 4 at height 0, start 6 at height 1 and start 0 at height 2.
            uint sibling = (leafIndex >> height) ^ 1;
            path[height] = ComputeSubtreeRoot(secret, sibling << height, height, seed, address);
        }
        address = new AddressBuilder(parent);
        address.dzti(0u);
        address.dztm(leafIndex);
        return new SegmentedBuffer2(hashEngine.cpbw(message, secret, seed, address), path);
    }

    /// <summary>
    /// Computes a root over 2^height consecutive leaves with a stack. Each new leaf is merged with
    /// the stack top while both have the same height, so after the last leaf the top holds the
    /// root.
    /// </summary>
    private byte[] ComputeSubtreeRoot(byte[] secret, uint startIndex, int height, byte[] seed, AddressBuilder parent)
    {
        // startIndex must be a multiple of 2^height; a misaligned start returns null instead of a
        // root.
        if ((startIndex >> height) << height != startIndex)
        {
            return null;
        }
        System.Collections.Generic.Stack<PendingNode> stack = new System.Collections.Generic.Stack<PendingNode>();
        AddressBuilder address = new AddressBuilder(parent);
        for (uint i = 0; i < (uint)(1 << height); i++)
        {
            address.dzti(0u);
            address.dztm(startIndex + i);
            byte[] node = new byte[parameters.cbya];
            hashEngine.cpbw(secret, seed, address, node);
            address.dzti(2u);
            address.dztj(1u);
            address.dztk(startIndex + i);
            uint nodeHeight = 1;
            uint nodeIndex = startIndex + i;
            while (stack.Count > 0 && stack.Peek().ddiy == nodeHeight)
            {
                // A merge happens only after a right child (odd index) arrives, so (nodeIndex - 1)
                // / 2 is the parent index. For example, leaf 3 gives parent 1 and then grandparent
                // 0.
                nodeIndex = (nodeIndex - 1) / 2;
                address.dztk(nodeIndex);
                PendingNode top = stack.Pop();
                // The popped node is the left child and the new node is the right child; the
                // combined result overwrites node.
                parameters.cbyn(seed, address, top.ddix, node, node);
                address.dztj(nodeHeight += 1);
            }
            stack.Push(new PendingNode(node, nodeHeight));
        }

        return stack.Peek().ddix;
    }

    /// <summary>
    /// Mirrors Emit's climb using the caller's seed and segments, with no secret values. segments
    /// must hold at least cbyg entries, and the result is ByteArrayHelper.achx applied to
    /// expectedRoot and the final root.
    /// </summary>
    internal bool Verify(byte[] message, SegmentedBuffer2[] segments, byte[] seed, ulong treeIndex, uint leafIndex, byte[] expectedRoot)
    {
        AddressBuilder address = new AddressBuilder();
        SegmentedBuffer2 segment = segments[0];
        address.dzth(0u);
        address.dzth(treeIndex);
        byte[] root = ComputeRootFromPath(leafIndex, segment, message, seed, address);

        for (uint layer = 1; layer < parameters.cbyg; layer++)
        {
            leafIndex = (uint)((long)treeIndex & ((1 << (int)parameters.cbyk) - 1));
            treeIndex >>= (int)parameters.cbyk;

            segment = segments[layer];
            address.dzth(layer);
            address.dzth(treeIndex);

            root = ComputeRootFromPath(leafIndex, segment, root, seed, address);
        }
        return ByteArrayHelper.achx(expectedRoot, root);
    }
}
