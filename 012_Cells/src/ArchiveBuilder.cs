/*
 * Holds a document-kind node tree loaded from a file path or stream, and writes its child nodes
 * back out as markup. Every Add method picks the reader by the owner's runtime type: a PartReader
 * for a FlagResolver and a TokenReader otherwise. It then applies any options, attaches the reader
 * to this node and only after that calls Load with the owner. Later loads use whichever owner was
 * set in the constructor or by SetOwner. Writing enumerates the children in order through
 * WriteEntries, on either a new UTF-8 MarkupWriter or one the caller passes in.
 */
using System.Diagnostics;
using System.IO;
using System.Text;

internal sealed class ArchiveBuilder : Node2
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  [TrackedAttribute]
  private FilterBase owner;

  public ArchiveBuilder(FilterBase owner)
    : base(null, NodeKind2.Document)
  {
    this.owner = owner;
  }

  public void AddFile(string path)
  {
    TokenReader reader = (TokenReader) null;
    // A null owner matches no type pattern and falls to the default branch, so it gets a plain
    // TokenReader.
    switch ((object) this.owner)
    {
      case FlagResolver _:
        // Path loads here pass true as the reader's second constructor argument; AddFileWithFlags
        // is the variant that lets the caller choose that value.
        reader = (TokenReader) new PartReader(path, true);
        break;
      default:
        reader = new TokenReader(path, true);
        break;
    }
    reader.Attach((Node2) this);
    reader.Load(this.owner, true);
  }

  public void AddFileWithFlag(string path, bool option)
  {
    TokenReader reader = (TokenReader) null;
    switch ((object) this.owner)
    {
      case FlagResolver _:
        reader = (TokenReader) new PartReader(path, true);
        break;
      default:
        reader = new TokenReader(path, true);
        break;
    }
    // The option is set before Attach and Load so the load runs with it.
    reader.SetOption(option);
    reader.Attach((Node2) this);
    reader.Load(this.owner, true);
  }

  public void AddStreamWithFlags(Stream stream, bool option, bool leaveOpen)
  {
    TokenReader reader = (TokenReader) null;
    switch ((object) this.owner)
    {
      case FlagResolver _:
        reader = (TokenReader) new PartReader(stream);
        break;
      default:
        reader = new TokenReader(stream);
        break;
    }
    // LeaveOpen is set on the reader before the load begins.
    reader.LeaveOpen = leaveOpen;
    reader.SetOption(option);
    reader.Attach((Node2) this);
    reader.Load(this.owner, true);
  }

  public void AddStream(Stream stream)
  {
    TokenReader reader = (TokenReader) null;
    switch ((object) this.owner)
    {
      case FlagResolver _:
        reader = (TokenReader) new PartReader(stream);
        break;
      default:
        reader = new TokenReader(stream);
        break;
    }
    reader.Attach((Node2) this);
    reader.Load(this.owner, true);
  }

  public void AddFileWithFlags(string path, bool option, bool flag)
  {
    TokenReader reader = (TokenReader) null;
    switch ((object) this.owner)
    {
      case FlagResolver _:
        reader = (TokenReader) new PartReader(path, flag);
        break;
      default:
        reader = new TokenReader(path, flag);
        break;
    }
    reader.SetOption(option);
    reader.Attach((Node2) this);
    reader.Load(this.owner, true);
  }

  /// <summary>
  /// GetHeader and GetSource both return the same Content object cast to ElementNode5.
  /// </summary>
  public ElementNode5 GetHeader() => (ElementNode5) (object) this.Content;

  public ElementNode5 GetSource() => (ElementNode5) (object) this.Content;

  public FilterBase GetOwner() => this.owner;

  public void SetOwner(FilterBase owner) => this.owner = owner;

  public ArchiveEntry2 CreateNamedEntry(string name)
  {
    ArchiveEntry2 entry = new ArchiveEntry2(null);
    entry.SetName(name);
    return entry;
  }

  public ArchiveEntry2 CreateDescribedEntry(string name, string value, string description)
  {
    ArchiveEntry2 entry = new ArchiveEntry2(null);
    entry.Name = name;
    entry.Value = value;
    return entry;
  }

  public ElementNode5 CreateNamedItem(string name)
  {
    ElementNode5 item = new ElementNode5(null);
    item.SetName(name);
    return item;
  }

  public ElementNode5 CreateItemWithNames(string name, string value)
  {
    ElementNode5 item = new ElementNode5(null);
    item.SetName(name);
    return item;
  }

  public ElementNode5 CreateItemWithFields(string name, string value, string description)
  {
    ElementNode5 item = new ElementNode5(null);
    item.Name = name;
    item.Value = value;
    return item;
  }

  /// <summary>
  /// Unlike the other factory methods, this one hands the builder itself to the new node's
  /// constructor.
  /// </summary>
  public ElementNode CreateTypedEntry(string name, string value, string description) => new ElementNode(name, value, description, this);

  public void WriteToStream(Stream stream, bool indent)
  {
    MarkupWriter writer = new MarkupWriter(stream, Encoding.UTF8);
    // Formatting is set before BeginDocument so it covers the whole output; the writer is closed
    // once the entries are written.
    writer.SetFormatting(indent);
    writer.BeginDocument(true);
    this.WriteEntries(writer);
    writer.EndDocument();
    writer.Close();
  }

  /// <summary>
  /// The caller's writer is closed at the end of this call, not left open for further output.
  /// </summary>
  public void WriteTo(MarkupWriter writer)
  {
    writer.BeginDocument(true);
    this.WriteEntries(writer);
    writer.EndDocument();
    writer.Close();
  }

  public override void WriteEntries(MarkupWriter writer)
  {
    foreach (Node2 node in this)
      node.WriteEntry(writer);
  }

  /// <summary>
  /// When the builder sits as a child node, it writes only its children, without another
  /// BeginDocument/EndDocument pair.
  /// </summary>
  public override void WriteEntry(MarkupWriter writer) => this.WriteEntries(writer);
}
