/*
 * A node group whose fill properties are decoded lazily from a binary reader and whose children
 * live in a list supplied by the caller. The constructor creates one lazily read entry and hooks a
 * position callback to it. Register later tells that entry where its data sits and what type it
 * has, and Properties reads it as FillStyle. Child access goes through the list, with aoqs called
 * on nodes as they are read or added.
 */
using System.Collections.Generic;
using System.IO;
using Aspose.Rendering;

internal sealed partial class NodeGroup : GarmenixGroup, ISchemaRegistry
{
  /// <summary>
  /// Holds exactly one key, set in the constructor. Register or Properties with any other key
  /// throws KeyNotFoundException.
  /// </summary>
  private readonly Dictionary<string, LazyBinaryValue> values;
  private readonly IList<GarmenixNode> nodes;

  public NodeGroup(BinaryReader reader, IList<GarmenixNode> children, GarmenixNodeSerializer.PositionCallback callback)
  {
    NodeGroup.ContextHolder context = new NodeGroup.ContextHolder();
    context.options = callback;
    Dictionary<string, LazyBinaryValue> dictionary = new Dictionary<string, LazyBinaryValue>();
    dictionary.Add(StringTable.DecodeString(2109623967), new LazyBinaryValue(reader));
    this.values = dictionary;
    using (Dictionary<string, LazyBinaryValue>.Enumerator enumerator = this.values.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        // Reset to null on each pass, so every entry gets its own delegate bound to its own
        // EntryBinding.
        ItemAction<long> action = (ItemAction<long>) null;
        NodeGroup.EntryBinding binding = new NodeGroup.EntryBinding();
        binding.context = context;
        binding.entry = enumerator.Current;
        KeyValuePair<string, LazyBinaryValue> entry = binding.entry;
        LazyBinaryValue value = entry.Value;
        if (action == null)
          action = new ItemAction<long>(binding.HandlePosition);
        value.SetCallback(action);
      }
    }
    // The children list is kept, not copied, so changes made through this group and through the
    // caller's list affect the same list.
    this.nodes = children;
  }

  public override FillStyle Properties => (FillStyle) this.values[StringTable.DecodeString(2109623967)].GetValue();

  public override int Count => this.nodes.Count;

  public override GarmenixNode this[int index]
  {
    get
    {
      GarmenixNode node = this.nodes[index];
      // The getter passes this group to aoqs each time a child is read. The setter, InsertAt and
      // Append pass null, and Remove and Clear do not call aoqs.
      node.aoqs((GarmenixNode) this);
      return node;
    }
    set
    {
      GarmenixNode garmenixNode = value;
      if (garmenixNode == null)
      {
        throw new System.ArgumentNullException();
      }
      garmenixNode.aoqs((GarmenixNode) null);
      this.nodes[index] = garmenixNode;
    }
  }

  public override void InsertAt(int index, GarmenixNode node)
  {
    node.aoqs((GarmenixNode) null);
    this.nodes.Insert(index, node);
  }

  public override int Append(GarmenixNode node)
  {
    node.aoqs((GarmenixNode) null);
    this.nodes.Add(node);
    // Returns the new node's index, which is the last position after the add.
    return this.Count - 1;
  }

  public override void Remove(GarmenixNode node) => this.nodes.Remove(node);

  public override void Clear() => this.nodes.Clear();

  public void Register(string key, long offset, System.Type type) => this.values[key].Initialize(offset, type);

  private sealed class ContextHolder
  {
    public GarmenixNodeSerializer.PositionCallback options;
  }

  private sealed partial class EntryBinding
  {
    public NodeGroup.ContextHolder context;
    public KeyValuePair<string, LazyBinaryValue> entry;
  }
}
