/// <summary>
/// Flattens a tree, reached only through an IDynamicAccessor, into a flat Items list. A node that
/// has children is followed by a start marker, its children and an end marker. Position is -1 until
/// the first read, which calls Populate and sets Position to 0. After that, GetRow looks ahead or
/// behind Position, Reset advances it, and the Push/Pop and saved-position calls move it back and
/// forth. FormatValue turns a start/stop pair into text, either through the optional item set or by
/// joining the names of the items in between.
/// </summary>
internal sealed class NodeSequence : IObjectTable, ICounterState, System.Collections.IEnumerable
{
  protected object StartMarker;
  protected object EndMarker;
  protected object Sentinel;
  protected System.Collections.IList Items;
  protected internal object Root;
  protected IItemSet itemSet;
  private IDynamicAccessor accessor;
  protected bool useNamedMarkers;
  protected int savedPosition;
  protected ObjectStack positionStack;
  protected int Position = -1;

  public NodeSequence(IDynamicAccessor accessor, object root, int capacity)
  {
    this.Root = root;
    this.accessor = accessor;
    this.Items = (System.Collections.IList) new System.Collections.ArrayList(capacity);
    // The shared start marker, end marker and past-the-end sentinel are created once here through
    // the accessor. The marker kinds 2 and 3 match the ones AddMarker uses.
    this.StartMarker = accessor.GetValue(2, ResourceStrings2.GetString(-923332363));
    this.EndMarker = accessor.GetValue(3, ResourceStrings2.GetString(-923332358));
    this.Sentinel = accessor.GetValue(ParseSentinels.NoneValue, ResourceKeys5.secondaryKey);
  }

  public System.Collections.IEnumerator GetEnumerator()
  {
    if (this.Position == -1)
      this.Populate();
    return (System.Collections.IEnumerator) new NodeSequence.NodeEnumerator(this);
  }

  protected void Populate()
  {
    this.Populate(this.Root);
    this.Position = 0;
  }

  /// <summary>
  /// A node the accessor matches is left out of Items and gets no markers, but its children are
  /// still walked. For an unmatched node A with leaf children B and C, this appends A, start, B, C,
  /// end.
  /// </summary>
  public void Populate(object node)
  {
    bool flag = this.accessor.IsMatch(node);
    if (!flag)
      this.Items.Add(node);
    int num = this.accessor.GetDepth(node);
    if (!flag && num > 0)
      this.AddMarker(2);
    for (int index = 0; index < num; ++index)
    {
      object child = this.accessor.GetSlot(node, index);
      this.Populate(child);
    }
    if (flag || num <= 0)
      return;
    this.AddMarker(3);
  }

  protected int IndexOf(object node)
  {
    if (this.Position == -1)
      this.Populate();
    for (int index = 0; index < this.Items.Count; ++index)
    {
      if (this.Items[index] == node)
        return index;
    }
    return -1;
  }

  /// <summary>
  /// Kind 2 gives a start marker and any other kind gives an end marker. When named markers are on,
  /// each call asks the accessor for a new marker object instead of reusing the shared one.
  /// </summary>
  protected void AddMarker(int kind)
  {
    object obj = (object) null;
    if (kind == 2)
      obj = !this.IsUsingNamedMarkers() ? this.StartMarker : this.accessor.GetValue(2, ResourceStrings2.GetString(-923332363));
    else if (this.IsUsingNamedMarkers())
      obj = this.accessor.GetValue(3, ResourceStrings2.GetString(-923332358));
    else
      obj = this.EndMarker;
    this.Items.Add(obj);
  }

  public object GetObject(int index)
  {
    if (this.Position == -1)
      this.Populate();
    return this.Items[index];
  }

  /// <summary>
  /// A positive offset is 1-based from Position: when Position is 2, GetRow(1) is Items[2], and an
  /// index at or past Count gives the Sentinel. A negative offset looks behind, so GetRow(-1) is
  /// Items[1], and it gives null before index 0. Offset 0 gives null.
  /// </summary>
  public object GetRow(int offset)
  {
    if (this.Position == -1)
      this.Populate();
    if (offset == 0)
      return (object) null;
    if (offset < 0)
      return this.PeekBehind(-offset);
    return this.Position + offset - 1 >= this.Items.Count ? this.Sentinel : this.Items[this.Position + offset - 1];
  }

  public object PeekNext()
  {
    return this.GetRow(1);
  }

  protected object PeekBehind(int offset)
  {
    if (offset == 0)
      return (object) null;
    return this.Position - offset < 0 ? (object) null : this.Items[this.Position - offset];
  }

  [System.Runtime.CompilerServices.SpecialName]
  public object GetCurrent()
  {
    return this.Root;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public string GetLabel()
  {
    return this.GetColumns().GetLabel();
  }

  [System.Runtime.CompilerServices.SpecialName]
  public IItemSet GetColumns()
  {
    return this.itemSet;
  }

  public void SetRenderer(IItemSet items)
  {
    this.itemSet = items;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public IDynamicAccessor GetRows()
  {
    return this.accessor;
  }

  public void SetHost(IDynamicAccessor accessor)
  {
    this.accessor = accessor;
  }

  public bool IsUsingNamedMarkers()
  {
    return this.useNamedMarkers;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public void SetIsReadOnly(bool value)
  {
    // Sets the flag that IsUsingNamedMarkers returns, which decides how AddMarker picks its
    // markers.
    this.useNamedMarkers = value;
  }

  /// <summary>
  /// Pushes the current Position before seeking, so PopPosition can later seek back to it and
  /// return it.
  /// </summary>
  public void PushPosition(int position)
  {
    if (this.positionStack == null)
      this.positionStack = new ObjectStack();
    this.positionStack.Push((object) this.Position);
    this.Seek(position);
  }

  public int PopPosition()
  {
    int position = (int) this.positionStack.Pop();
    this.Seek(position);
    return position;
  }

  /// <summary>
  /// Sets Position back to -1, so the next read calls Populate again, and clears the saved position
  /// and the position stack.
  /// </summary>
  public void ResetPosition()
  {
    this.Position = -1;
    this.savedPosition = 0;
    if (this.positionStack == null)
      return;
    this.positionStack.Clear();
  }

  public void SetValue(object target, int start, int stop, object value)
  {
    if (target == null)
      return;
    this.accessor.Splice(target, start, stop, value);
  }

  public void Reset()
  {
    if (this.Position == -1)
      this.Populate();
    // Moves Position forward one item, which shifts what GetRow(1) returns to the next item.
    ++this.Position;
  }

  /// <summary>
  /// Returns the accessor's length value for the item at the given offset from Position, as GetRow
  /// resolves it.
  /// </summary>
  public int Advance(int offset)
  {
    return this.accessor.GetLength(this.GetRow(offset));
  }

  /// <summary>
  /// Saves the current Position so that the parameterless SetPosition can seek back to it later.
  /// </summary>
  public int GetPosition()
  {
    if (this.Position == -1)
      this.Populate();
    this.savedPosition = this.GetLength();
    return this.savedPosition;
  }

  public void SetLimit(int limit)
  {
  }

  public void SetPosition(int position)
  {
    this.Seek(position);
  }

  public void SetPosition()
  {
    this.Seek(this.savedPosition);
  }

  public void Seek(int position)
  {
    if (this.Position == -1)
      this.Populate();
    this.Position = position;
  }

  public int GetLength()
  {
    return this.Position;
  }

  /// <summary>
  /// Returns the number of flattened items, markers included, and not Position.
  /// </summary>
  public int GetIndex()
  {
    if (this.Position == -1)
      this.Populate();
    return this.Items.Count;
  }

  public override string ToString()
  {
    if (this.Position == -1)
      this.Populate();
    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
    for (int index = 0; index < this.Items.Count; ++index)
    {
      object item = this.Items[index];
      stringBuilder.Append(' ');
      stringBuilder.Append(this.accessor.GetLength(item));
    }
    return stringBuilder.ToString();
  }

  public string SliceToString(int start, int stop)
  {
    if (this.Position == -1)
      this.Populate();
    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
    // Both ends are inclusive, and the range stops early at the end of Items.
    for (int index = start; index < this.Items.Count && index <= stop; ++index)
    {
      object item = this.Items[index];
      stringBuilder.Append(' ');
      stringBuilder.Append((object) this.accessor.GetKind(item));
    }
    return stringBuilder.ToString();
  }

  public string FormatValue(object start, object stop)
  {
    if (start == null || stop == null)
      return string.Empty;
    if (this.Position == -1)
      this.Populate();
    // With an item set, the range comes from the accessor's rank of start and size of stop. When
    // stop's length value is 3, the end-marker kind, start's size is used. When it is the none
    // sentinel, Count - 2 is used.
    if (this.itemSet != null)
    {
      int first = this.accessor.GetRank(start);
      int num = this.accessor.GetSize(stop);
      if (this.accessor.GetLength(stop) == 3)
        num = this.accessor.GetSize(start);
      else if (this.accessor.GetLength(stop) == ParseSentinels.NoneValue)
        num = this.GetIndex() - 2;
      return this.itemSet.GetRangeLabel(first, num);
    }
    object o = (object) null;
    int index = 0;
    // Without an item set, the text is built by finding start by reference in Items and then
    // joining each item's name up to and including stop. An item with no name is written as a
    // resource string followed by its length value.
    for (; index < this.Items.Count; ++index)
    {
      o = this.Items[index];
      if (o == start)
        break;
    }
    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
    for (o = this.Items[index]; o != stop; o = this.Items[index])
    {
      string str = this.accessor.GetName(o);
      if (str == null)
        str = ResourceStrings2.GetString(-923334665) + this.accessor.GetLength(o).ToString();
      stringBuilder.Append(str);
      ++index;
    }
    string lastText = this.accessor.GetName(stop);
    if (lastText == null)
      lastText = ResourceStrings2.GetString(-923334665) + this.accessor.GetLength(stop).ToString();
    stringBuilder.Append(lastText);
    return stringBuilder.ToString();
  }

  /// <summary>
  /// Walks Items from index 0 on its own counter and leaves the owner's Position unchanged. Current
  /// throws before the first MoveNext and after MoveNext has returned false.
  /// </summary>
  protected sealed class NodeEnumerator : System.Collections.IEnumerator
  {
    private NodeSequence owner;
    private int index;
    private object current;

    internal NodeEnumerator(NodeSequence owner)
    {
      this.owner = owner;
      this.Reset();
    }

    public void Reset()
    {
      this.index = 0;
      this.current = (object) null;
    }

    public object Current
    {
      get
      {
        if (this.current == null)
          throw new System.InvalidOperationException(ResourceStrings2.GetString(-923330137));
        return this.current;
      }
    }

    public bool MoveNext()
    {
      if (this.index < this.owner.Items.Count)
      {
        int position = this.index;
        ++this.index;
        this.current = position >= this.owner.Items.Count ? this.owner.Sentinel : this.owner.Items[position];
        return true;
      }
      this.current = (object) null;
      return false;
    }
  }
}
