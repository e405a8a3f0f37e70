/// <summary>
/// Writes symbols as their bit paths in an adaptive tree.
/// </summary>
internal sealed class ParentTreeEncoder
{
    private BitWriter3 _writer;
    private BitMath _htree;

    public ParentTreeEncoder(BitWriter3 pBitWriter, int n)
    {
        _writer = pBitWriter;
        _htree = new BitMath(n);
    }

    public int GetDepth(int data)
    {
        int currentNode = _htree._vlcTab[data];
        int size = 0;
        do
        {
            size++;
            currentNode = _htree._vlcNode[currentNode]._uiParentNode;
        } while (currentNode != 1);

        return size << 16;
    }

    /// <summary>
    /// Writes the path of a symbol and updates the tree.
    /// </summary>
    /// <param name="data">the code to write</param>
    public void EmitPath(int data)
    {
        int parent = _htree._vlcTab[data];
        int leafNode = parent;
        int currentNode = parent;
        int i = 0;
        bool[] bit = new bool[50];

        do
        {
            currentNode = _htree._vlcNode[currentNode]._uiParentNode;
            bit[i++] = _htree._vlcNode[currentNode]._ucLChildNode == parent;
            parent = currentNode;

        } while (currentNode != 1);
        
        do
        {
            _writer.WriteBoolBit(bit[--i]);
        } while (i > 0);

        _htree.Add(leafNode);
    }
}
