/// <summary>
/// Creates an indexed name node over the source's name table and, in the same call, adds a child
/// link carrying its index to the sink, so each CreateDocument call appends one entry.
/// </summary>
internal sealed class PackageSaver2 : FieldResult
{
  private readonly DocumentSource2 source;
  private readonly VisitableNode2 sink;
  private readonly string name;

  public PackageSaver2(DocumentSource2 source, VisitableNode2 sink, string name)
  {
    this.source = source;
    this.sink = sink;
    this.name = name;
  }

  public CompositeNode4 CreateDocument()
  {
    IndexedNameNode node = new IndexedNameNode(this.name, this.source.GetNameTable());
    this.sink.Add((IChainLink) new ChildNode3(node.GetIndex()));
    return (CompositeNode4) node;
  }

  public VisitableNode2 GetSink()
  {
    return this.sink;
  }
}
