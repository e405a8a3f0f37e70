/*
 * Writes a symbol's code through a BitWriter. It walks from the symbol's leaf node in the
 * HuffmanTable up to node 1, writes the collected bits starting at the node-1 end, and then
 * increments the leaf's weight. GetDepth counts the same steps and returns that length shifted
 * left 16 bits.
 */
using ZenviNor.Fonts.Type1;

internal sealed class PathEncoder2
{
    private BitWriter writer;

    private HuffmanTable table;

    public PathEncoder2(BitWriter writer, int size)
    {
        this.writer = writer;
        table = new HuffmanTable(size);
    }

    public int GetDepth(int symbol)
    {
        int node = table.boym[symbol];
        int depth = 0;
        do
        {
            depth++;
            node = table.boyl[node].boyt;
        }
        while (node != 1);
        return depth << 16;
    }

    public void EmitPath(int symbol)
    {
        int node = table.boym[symbol];
        int start = node;
        bool[] bits = new bool[50];
        int count = 0;
        do
        {
            int parent = table.boyl[node].boyt;
            // A bit is true when the current node is its parent's boyv child. The 50-slot array
            // limits a path to 50 steps.
            bits[count++] = table.boyl[parent].boyv == node;
            node = parent;
        }
        while (node != 1);
        // The bits were gathered from the leaf upward, so reading them from the end writes them
        // starting at the node-1 end.
        do
        {
            writer.WriteBit(bits[--count]);
        }
        while (count > 0);
        table.IncrementWeight(start);
    }
}
