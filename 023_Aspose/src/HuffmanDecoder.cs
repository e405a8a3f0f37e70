/// <summary>
/// Decodes symbols by walking a HuffmanTree from node 1, taking the index in c when oiq returns
/// true and in v otherwise, until a node has a non-negative t; that node is then passed to the
/// tree's kvm.
/// </summary>
internal sealed class HuffmanDecoder
{
  private readonly BitSource bitSource;
  private readonly HuffmanTree tree;

  public HuffmanDecoder(BitSource bitSource, int treeSize)
  {
    this.tree = new HuffmanTree(treeSize);
    this.bitSource = bitSource;
  }

  public short DecodeSymbol()
  {
    short node = 1;
    short symbol;
    do
    {
      node = this.bitSource.oiq() ? this.tree.ehx[(int) node].c : this.tree.ehx[(int) node].v;
      symbol = this.tree.ehx[(int) node].t;
    }
    while (symbol < (short) 0);
    this.tree.kvm((int) node);
    return symbol;
  }
}
