/// <summary>
/// Node that pairs an ObjectIdentifier with an argument list. It is built from a two-element list,
/// source or node, or directly from an id and items holding BigNumber or int values. ToSequence
/// writes the identifier first and the arguments second.
/// </summary>
internal sealed class ObjectPair : NodeBase2
{
  private readonly ObjectIdentifier first;
  private readonly ArgumentList arguments;

  /// <summary>
  /// Requires exactly two elements, the identifier then the arguments; any other count throws
  /// ArgumentException with the count in the message.
  /// </summary>
  private ObjectPair(ArgumentList list)
  {
    int count = list.Count;
    if (count != 2)
      throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count.ToString(), StringTable2.Lookup(-2077953536));
    this.first = ObjectIdentifier.FromObject((object) list[0]);
    this.arguments = ArgumentList.FromObject((object) list[1]);
  }

  public ObjectPair(string id, System.Collections.Generic.IList<object> values)
    : this(id, ObjectPair.ToItemList(values))
  {
  }

  public ObjectPair(string id, ItemList5 items)
    : this(new ObjectIdentifier(id), items)
  {
  }

  /// <summary>
  /// A null id throws ArgumentNullException, and the items are wrapped in a ValueCollection2 that
  /// serves as the arguments.
  /// </summary>
  public ObjectPair(ObjectIdentifier id, ItemList5 items)
  {
    this.first = id ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077953475));
    this.arguments = (ArgumentList) new ValueCollection2(items);
  }

  /// <summary>
  /// Null maps to null and an existing ObjectPair is returned as it is; anything else must convert
  /// to a two-element list.
  /// </summary>
  public static ObjectPair FromObject(object value)
  {
    if (value == null)
      return (ObjectPair) null;
    return value is ObjectPair pair ? pair : new ObjectPair(ArgumentList.FromObject(value));
  }

  public static ObjectPair FromSource(SourceStream source, bool flag) => new ObjectPair(ArgumentList.FromSource(source, flag));

  /// <summary>
  /// Unlike FromObject, a null node throws here, while a node that yields no list returns null.
  /// </summary>
  public static ObjectPair FromNode(NodeBase2 node)
  {
    if (node == null)
      throw new System.ArgumentNullException(StringTable2.Lookup(-2077953494));
    if (node is ObjectPair pair)
      return pair;
    ArgumentList list = ArgumentList.FromNode(node);
    return list != null ? new ObjectPair(list) : (ObjectPair) null;
  }

  public static ObjectPair FromSourceExact(SourceStream source, bool flag) => new ObjectPair(ArgumentList.FromSourceExact(source, flag));

  public ObjectIdentifier GetFirst() => this.first;

  public override AsnObject ToSequence() => (AsnObject) new ValueCollection2((NodeBase2) this.first, (NodeBase2) this.arguments);

  /// <summary>
  /// Each value must be a BigNumber or an int, so [5, 7] gives two HeaderBlocks; any other type
  /// throws ArgumentException.
  /// </summary>
  private static ItemList5 ToItemList(System.Collections.Generic.IList<object> values)
  {
    ItemList5 items = new ItemList5(((System.Collections.Generic.ICollection<object>) values).Count);
    foreach (object value in (System.Collections.Generic.IEnumerable<object>) values)
    {
      HeaderBlock block;
      switch (value)
      {
        case BigNumber _:
          block = new HeaderBlock((BigNumber) value);
          break;
        case int _:
          int number = (int) value;
          block = new HeaderBlock(number);
          break;
        default:
          throw new System.ArgumentException();
      }
      items.Add((NodeBase2) block);
    }
    return items;
  }
}
