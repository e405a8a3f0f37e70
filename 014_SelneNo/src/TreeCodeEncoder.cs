/// <summary>
/// Writes tree codes to a BitWriter2. EmitPath starts at the node that caka holds for a code and
/// climbs through the cakh links until it reaches index 1. At each step it notes whether the node
/// is its parent's cakj, writes those bits root first and then raises that node's frequency.
/// GetNodeDepth counts the same steps and returns the count shifted left by 16, and the bits array
/// limits a path to 50 steps.
/// </summary>
internal sealed class TreeCodeEncoder
{
    private readonly BitWriter2 bitStream;
    private readonly HuffmanTree stringTable;

    public TreeCodeEncoder(BitWriter2 bitStream, int codeSize)
    {
        this.bitStream = bitStream;
        this.stringTable = new HuffmanTree(codeSize);
    }

    public int GetNodeDepth(int code)
    {
        var prefixIndex = this.stringTable.caka[code];
        var length = 0;

        do
        {
            ++length;
            prefixIndex = this.stringTable.nodes[prefixIndex].cakh;
        } while (prefixIndex != 1);

        return length << 16;
    }

    public void EmitPath(int code)
    {
        var prefixIndex = this.stringTable.caka[code];
        var startIndex = prefixIndex;

        var count = 0;
        var bits = new bool[50];

        int nextPrefixIndex;
        do
        {
            nextPrefixIndex = this.stringTable.nodes[prefixIndex].cakh;
            bits[count++] = this.stringTable.nodes[nextPrefixIndex].cakj == prefixIndex;
            prefixIndex = nextPrefixIndex;
        } while (prefixIndex != 1);

        do
        {
            this.bitStream.WriteBit(bits[--count]);
        } while (count > 0);

        this.stringTable.IncrementFrequency(startIndex);
    }
}
