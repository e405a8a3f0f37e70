/// <summary>
/// Encodes symbol indexes as paths in an AdaptiveHuffmanTree, climbing from the symbol's leaf
/// through Parent links until node 1. GetPathCost returns the climb length shifted left 16, e.g.
/// depth 3 gives 196608. EmitPath records at each step whether the node is its parent's Right
/// child, writes those bits to the sink starting nearest node 1, then calls UpdateWeight on the
/// leaf.
/// </summary>
internal class TreeEncoder
{
    private BitWriter4 sink;

    private AdaptiveHuffmanTree tree;

    public TreeEncoder(BitWriter4 sink, int capacity)
    {
        this.sink = sink;
        this.tree = new AdaptiveHuffmanTree(capacity);
    }
    public int GetPathCost(int index)
    {
        int node = this.tree.Leaves[index];
        int depth = 0;
        do
        {
            depth++;
            node = this.tree.Nodes[node].Parent;
        }
        while (node != 1);
        return depth << 16;
    }
    public void EmitPath(int index)
    {
        int node = this.tree.Leaves[index];
        int head = node;
        int depth;
        bool[] steps = new bool[50];
        depth = 0;
        do
        {
            int parent = this.tree.Nodes[node].Parent;
            steps[depth++] = this.tree.Nodes[parent].Right == node;
            node = parent;
        }
        while (node != 1);
        do
        {
            this.sink.WriteBit(steps[--depth]);
        }
        while (depth > 0);
        this.tree.UpdateWeight(head);
    }
}
