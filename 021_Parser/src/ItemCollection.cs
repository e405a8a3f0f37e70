/*
 * Keeps a stack of ReaderBase items, newest at index 0, and reports what happens to them through
 * typed handler lists. Prepend raises the added event, then, for items not flagged IsIgnoreErrors,
 * routes the item by its ItemKind to one per-kind found event and raises the removed event, and
 * only then pushes it. RemoveFirst raises the first-item-changed event for the current top and
 * pops it. An IsIgnoreErrors item switches the collection into a suspended state counted by
 * suspendDepth, during which no item events fire and Prepend and RemoveFirst only move that count
 * up and down. NotifyTextMatch forwards text matches, gated by the licence state read once at
 * construction and, when unlicensed, by a running total of text length.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class ItemCollection
{
  /// <summary>
  /// Stored items with the most recently prepended one at index 0; Prepend inserts there and
  /// RemoveFirst takes from there, so the list behaves as a stack.
  /// </summary>
  private readonly List<ReaderBase> items;
  /// <summary>
  /// Read once from CapacityLimits in the constructor; it fixes which rule ShouldNotify applies for
  /// the rest of the object's life.
  /// </summary>
  private readonly bool isLicensed;
  /// <summary>
  /// Null means events are live and items are stored; a value counts Prepend calls since suspension
  /// began that RemoveFirst has not yet balanced. Example: an IsIgnoreErrors item gives 1, a
  /// further item 2, and two RemoveFirst calls bring it to 1 and then back to null.
  /// </summary>
  private int? suspendDepth;
  /// <summary>
  /// Running sum of text lengths seen by ShouldNotify when unlicensed; it is never reset or
  /// decreased, so the limit check covers all text passed in since construction.
  /// </summary>
  private int totalLength;
  /// <summary>
  /// Handler list raised by Prepend before kind dispatch; null until a subscriber is added.
  /// </summary>
  private ItemHandler<ReaderBase> itemAdded;
  /// <summary>
  /// Raised by Prepend after the kind-specific found event, and only for items still not flagged
  /// IsIgnoreErrors.
  /// </summary>
  private ItemHandler<ReaderBase> itemRemoved;
  /// <summary>
  /// Raised by RemoveFirst with the item about to be popped, before it leaves the list.
  /// </summary>
  private ItemHandler<ReaderBase> firstItemChanged;
  /// <summary>
  /// Receives text matches from NotifyTextMatch as a NamedValue pairing the signature with the
  /// text.
  /// </summary>
  private ProcessHandler textMatched;
  /// <summary>
  /// One handler list per concrete item type; DispatchByKind picks which of these is raised from
  /// the item's ItemKind.
  /// </summary>
  private ItemHandler<DocumentItem> documentItemFound;
  private ItemHandler<ValueItem> valueItemFound;
  private ItemHandler<LabeledText> labeledTextFound;
  private ItemHandler<ListItem> listItemFound;
  private ItemHandler<StringSource> stringSourceFound;
  private ItemHandler<SourceWithLevel> sourceWithLevelFound;
  private ItemHandler<TableItem> tableItemFound;
  private ItemHandler<TextContainer> textContainerFound;
  private ItemHandler<LinkItem> linkItemFound;
  private ItemHandler<IntPairValue> intPairValueFound;
  private ItemHandler<ImageItem> imageItemFound;
  private ItemHandler<TextElement> textElementFound;
  private ItemHandler<TokenText> tokenTextFound;

  public ItemCollection()
  {
    this.items = new List<ReaderBase>();
    this.totalLength = 0;
    this.isLicensed = CapacityLimits.IsLicensed();
  }

  /// <summary>
  /// Subscribes to the added event by reading the current list, building a combined copy and
  /// publishing it with CompareExchange only if the field still holds the value read. If another
  /// thread changed it first, the returned value differs and the loop retries from that value, so
  /// no concurrent subscription is lost. Every other Add and Remove method here runs the same loop
  /// on its own field.
  /// </summary>
  public void AddAcItemHandler(ItemHandler<ReaderBase> a)
  {
    ItemHandler<ReaderBase> itemAdded = this.itemAdded;
    ItemHandler<ReaderBase> comparand;
    do
    {
      comparand = itemAdded;
      itemAdded = Interlocked.CompareExchange<ItemHandler<ReaderBase>>(ref this.itemAdded, (ItemHandler<ReaderBase>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) itemAdded != (object) comparand);
  }

  /// <summary>
  /// Same loop with Delegate.Remove; removing a handler that is not subscribed leaves the list
  /// unchanged, and removing the last one sets the field back to null.
  /// </summary>
  public void RemoveAcItemHandler(ItemHandler<ReaderBase> a)
  {
    ItemHandler<ReaderBase> itemAdded = this.itemAdded;
    ItemHandler<ReaderBase> comparand;
    do
    {
      comparand = itemAdded;
      itemAdded = Interlocked.CompareExchange<ItemHandler<ReaderBase>>(ref this.itemAdded, (ItemHandler<ReaderBase>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) itemAdded != (object) comparand);
  }

  /// <summary>
  /// Subscribes to the removed event that Prepend raises after kind dispatch.
  /// </summary>
  public void AddItemRemovedHandler(ItemHandler<ReaderBase> a)
  {
    ItemHandler<ReaderBase> itemRemoved = this.itemRemoved;
    ItemHandler<ReaderBase> comparand;
    do
    {
      comparand = itemRemoved;
      itemRemoved = Interlocked.CompareExchange<ItemHandler<ReaderBase>>(ref this.itemRemoved, (ItemHandler<ReaderBase>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) itemRemoved != (object) comparand);
  }

  public void RemoveItemRemovedHandler(ItemHandler<ReaderBase> a)
  {
    ItemHandler<ReaderBase> itemRemoved = this.itemRemoved;
    ItemHandler<ReaderBase> comparand;
    do
    {
      comparand = itemRemoved;
      itemRemoved = Interlocked.CompareExchange<ItemHandler<ReaderBase>>(ref this.itemRemoved, (ItemHandler<ReaderBase>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) itemRemoved != (object) comparand);
  }

  /// <summary>
  /// Subscribes to the event RemoveFirst raises with the current top item.
  /// </summary>
  public void AddFirstItemChangedHandler(ItemHandler<ReaderBase> a)
  {
    ItemHandler<ReaderBase> firstItemChanged = this.firstItemChanged;
    ItemHandler<ReaderBase> comparand;
    do
    {
      comparand = firstItemChanged;
      firstItemChanged = Interlocked.CompareExchange<ItemHandler<ReaderBase>>(ref this.firstItemChanged, (ItemHandler<ReaderBase>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) firstItemChanged != (object) comparand);
  }

  public void RemoveFirstItemChangedHandler(ItemHandler<ReaderBase> a)
  {
    ItemHandler<ReaderBase> firstItemChanged = this.firstItemChanged;
    ItemHandler<ReaderBase> comparand;
    do
    {
      comparand = firstItemChanged;
      firstItemChanged = Interlocked.CompareExchange<ItemHandler<ReaderBase>>(ref this.firstItemChanged, (ItemHandler<ReaderBase>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) firstItemChanged != (object) comparand);
  }

  /// <summary>
  /// Subscribes to text matches forwarded by NotifyTextMatch.
  /// </summary>
  public void AddTextMatchedHandler(ProcessHandler a)
  {
    ProcessHandler textMatched = this.textMatched;
    ProcessHandler comparand;
    do
    {
      comparand = textMatched;
      textMatched = Interlocked.CompareExchange<ProcessHandler>(ref this.textMatched, (ProcessHandler) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) textMatched != (object) comparand);
  }

  public void RemoveTextMatchedHandler(ProcessHandler a)
  {
    ProcessHandler textMatched = this.textMatched;
    ProcessHandler comparand;
    do
    {
      comparand = textMatched;
      textMatched = Interlocked.CompareExchange<ProcessHandler>(ref this.textMatched, (ProcessHandler) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) textMatched != (object) comparand);
  }

  /// <summary>
  /// The AddAcItemHandler and RemoveAcItemHandler overloads are chosen at compile time by the
  /// handler's item type, and each touches only its matching field; a ReaderBase handler goes to
  /// the added event, not to any per-kind list.
  /// </summary>
  public void AddAcItemHandler(ItemHandler<DocumentItem> a)
  {
    ItemHandler<DocumentItem> documentItemFound = this.documentItemFound;
    ItemHandler<DocumentItem> comparand;
    do
    {
      comparand = documentItemFound;
      documentItemFound = Interlocked.CompareExchange<ItemHandler<DocumentItem>>(ref this.documentItemFound, (ItemHandler<DocumentItem>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) documentItemFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<DocumentItem> a)
  {
    ItemHandler<DocumentItem> documentItemFound = this.documentItemFound;
    ItemHandler<DocumentItem> comparand;
    do
    {
      comparand = documentItemFound;
      documentItemFound = Interlocked.CompareExchange<ItemHandler<DocumentItem>>(ref this.documentItemFound, (ItemHandler<DocumentItem>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) documentItemFound != (object) comparand);
  }

  public void AddAcItemHandler(ItemHandler<ValueItem> a)
  {
    ItemHandler<ValueItem> valueItemFound = this.valueItemFound;
    ItemHandler<ValueItem> comparand;
    do
    {
      comparand = valueItemFound;
      valueItemFound = Interlocked.CompareExchange<ItemHandler<ValueItem>>(ref this.valueItemFound, (ItemHandler<ValueItem>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) valueItemFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<ValueItem> a)
  {
    ItemHandler<ValueItem> valueItemFound = this.valueItemFound;
    ItemHandler<ValueItem> comparand;
    do
    {
      comparand = valueItemFound;
      valueItemFound = Interlocked.CompareExchange<ItemHandler<ValueItem>>(ref this.valueItemFound, (ItemHandler<ValueItem>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) valueItemFound != (object) comparand);
  }

  public void AddAcItemHandler(ItemHandler<LabeledText> a)
  {
    ItemHandler<LabeledText> labeledTextFound = this.labeledTextFound;
    ItemHandler<LabeledText> comparand;
    do
    {
      comparand = labeledTextFound;
      labeledTextFound = Interlocked.CompareExchange<ItemHandler<LabeledText>>(ref this.labeledTextFound, (ItemHandler<LabeledText>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) labeledTextFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<LabeledText> a)
  {
    ItemHandler<LabeledText> labeledTextFound = this.labeledTextFound;
    ItemHandler<LabeledText> comparand;
    do
    {
      comparand = labeledTextFound;
      labeledTextFound = Interlocked.CompareExchange<ItemHandler<LabeledText>>(ref this.labeledTextFound, (ItemHandler<LabeledText>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) labeledTextFound != (object) comparand);
  }

  public void AddAcItemHandler(ItemHandler<ListItem> a)
  {
    ItemHandler<ListItem> listItemFound = this.listItemFound;
    ItemHandler<ListItem> comparand;
    do
    {
      comparand = listItemFound;
      listItemFound = Interlocked.CompareExchange<ItemHandler<ListItem>>(ref this.listItemFound, (ItemHandler<ListItem>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) listItemFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<ListItem> a)
  {
    ItemHandler<ListItem> listItemFound = this.listItemFound;
    ItemHandler<ListItem> comparand;
    do
    {
      comparand = listItemFound;
      listItemFound = Interlocked.CompareExchange<ItemHandler<ListItem>>(ref this.listItemFound, (ItemHandler<ListItem>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) listItemFound != (object) comparand);
  }

  public void AddAcItemHandler(ItemHandler<StringSource> a)
  {
    ItemHandler<StringSource> stringSourceFound = this.stringSourceFound;
    ItemHandler<StringSource> comparand;
    do
    {
      comparand = stringSourceFound;
      stringSourceFound = Interlocked.CompareExchange<ItemHandler<StringSource>>(ref this.stringSourceFound, (ItemHandler<StringSource>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) stringSourceFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<StringSource> a)
  {
    ItemHandler<StringSource> stringSourceFound = this.stringSourceFound;
    ItemHandler<StringSource> comparand;
    do
    {
      comparand = stringSourceFound;
      stringSourceFound = Interlocked.CompareExchange<ItemHandler<StringSource>>(ref this.stringSourceFound, (ItemHandler<StringSource>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) stringSourceFound != (object) comparand);
  }

  public void AddAcItemHandler(ItemHandler<SourceWithLevel> a)
  {
    ItemHandler<SourceWithLevel> sourceWithLevelFound = this.sourceWithLevelFound;
    ItemHandler<SourceWithLevel> comparand;
    do
    {
      comparand = sourceWithLevelFound;
      sourceWithLevelFound = Interlocked.CompareExchange<ItemHandler<SourceWithLevel>>(ref this.sourceWithLevelFound, (ItemHandler<SourceWithLevel>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) sourceWithLevelFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<SourceWithLevel> a)
  {
    ItemHandler<SourceWithLevel> sourceWithLevelFound = this.sourceWithLevelFound;
    ItemHandler<SourceWithLevel> comparand;
    do
    {
      comparand = sourceWithLevelFound;
      sourceWithLevelFound = Interlocked.CompareExchange<ItemHandler<SourceWithLevel>>(ref this.sourceWithLevelFound, (ItemHandler<SourceWithLevel>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) sourceWithLevelFound != (object) comparand);
  }

  public void AddAcItemHandler(ItemHandler<TableItem> a)
  {
    ItemHandler<TableItem> tableItemFound = this.tableItemFound;
    ItemHandler<TableItem> comparand;
    do
    {
      comparand = tableItemFound;
      tableItemFound = Interlocked.CompareExchange<ItemHandler<TableItem>>(ref this.tableItemFound, (ItemHandler<TableItem>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) tableItemFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<TableItem> a)
  {
    ItemHandler<TableItem> tableItemFound = this.tableItemFound;
    ItemHandler<TableItem> comparand;
    do
    {
      comparand = tableItemFound;
      tableItemFound = Interlocked.CompareExchange<ItemHandler<TableItem>>(ref this.tableItemFound, (ItemHandler<TableItem>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) tableItemFound != (object) comparand);
  }

  public void AddAcItemHandler(ItemHandler<TextContainer> a)
  {
    ItemHandler<TextContainer> textContainerFound = this.textContainerFound;
    ItemHandler<TextContainer> comparand;
    do
    {
      comparand = textContainerFound;
      textContainerFound = Interlocked.CompareExchange<ItemHandler<TextContainer>>(ref this.textContainerFound, (ItemHandler<TextContainer>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) textContainerFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<TextContainer> a)
  {
    ItemHandler<TextContainer> textContainerFound = this.textContainerFound;
    ItemHandler<TextContainer> comparand;
    do
    {
      comparand = textContainerFound;
      textContainerFound = Interlocked.CompareExchange<ItemHandler<TextContainer>>(ref this.textContainerFound, (ItemHandler<TextContainer>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) textContainerFound != (object) comparand);
  }

  public void AddAcItemHandler(ItemHandler<LinkItem> a)
  {
    ItemHandler<LinkItem> linkItemFound = this.linkItemFound;
    ItemHandler<LinkItem> comparand;
    do
    {
      comparand = linkItemFound;
      linkItemFound = Interlocked.CompareExchange<ItemHandler<LinkItem>>(ref this.linkItemFound, (ItemHandler<LinkItem>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) linkItemFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<LinkItem> a)
  {
    ItemHandler<LinkItem> linkItemFound = this.linkItemFound;
    ItemHandler<LinkItem> comparand;
    do
    {
      comparand = linkItemFound;
      linkItemFound = Interlocked.CompareExchange<ItemHandler<LinkItem>>(ref this.linkItemFound, (ItemHandler<LinkItem>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) linkItemFound != (object) comparand);
  }

  public void AddAcItemHandler(ItemHandler<IntPairValue> a)
  {
    ItemHandler<IntPairValue> intPairValueFound = this.intPairValueFound;
    ItemHandler<IntPairValue> comparand;
    do
    {
      comparand = intPairValueFound;
      intPairValueFound = Interlocked.CompareExchange<ItemHandler<IntPairValue>>(ref this.intPairValueFound, (ItemHandler<IntPairValue>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) intPairValueFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<IntPairValue> a)
  {
    ItemHandler<IntPairValue> intPairValueFound = this.intPairValueFound;
    ItemHandler<IntPairValue> comparand;
    do
    {
      comparand = intPairValueFound;
      intPairValueFound = Interlocked.CompareExchange<ItemHandler<IntPairValue>>(ref this.intPairValueFound, (ItemHandler<IntPairValue>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) intPairValueFound != (object) comparand);
  }

  public void AddAcItemHandler(ItemHandler<ImageItem> a)
  {
    ItemHandler<ImageItem> imageItemFound = this.imageItemFound;
    ItemHandler<ImageItem> comparand;
    do
    {
      comparand = imageItemFound;
      imageItemFound = Interlocked.CompareExchange<ItemHandler<ImageItem>>(ref this.imageItemFound, (ItemHandler<ImageItem>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) imageItemFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<ImageItem> a)
  {
    ItemHandler<ImageItem> imageItemFound = this.imageItemFound;
    ItemHandler<ImageItem> comparand;
    do
    {
      comparand = imageItemFound;
      imageItemFound = Interlocked.CompareExchange<ItemHandler<ImageItem>>(ref this.imageItemFound, (ItemHandler<ImageItem>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) imageItemFound != (object) comparand);
  }

  public void AddAcItemHandler(ItemHandler<TextElement> a)
  {
    ItemHandler<TextElement> textElementFound = this.textElementFound;
    ItemHandler<TextElement> comparand;
    do
    {
      comparand = textElementFound;
      textElementFound = Interlocked.CompareExchange<ItemHandler<TextElement>>(ref this.textElementFound, (ItemHandler<TextElement>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) textElementFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<TextElement> a)
  {
    ItemHandler<TextElement> textElementFound = this.textElementFound;
    ItemHandler<TextElement> comparand;
    do
    {
      comparand = textElementFound;
      textElementFound = Interlocked.CompareExchange<ItemHandler<TextElement>>(ref this.textElementFound, (ItemHandler<TextElement>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) textElementFound != (object) comparand);
  }

  public void AddAcItemHandler(ItemHandler<TokenText> a)
  {
    ItemHandler<TokenText> tokenTextFound = this.tokenTextFound;
    ItemHandler<TokenText> comparand;
    do
    {
      comparand = tokenTextFound;
      tokenTextFound = Interlocked.CompareExchange<ItemHandler<TokenText>>(ref this.tokenTextFound, (ItemHandler<TokenText>) Delegate.Combine(comparand, a), comparand);
    }
    while ((object) tokenTextFound != (object) comparand);
  }

  public void RemoveAcItemHandler(ItemHandler<TokenText> a)
  {
    ItemHandler<TokenText> tokenTextFound = this.tokenTextFound;
    ItemHandler<TokenText> comparand;
    do
    {
      comparand = tokenTextFound;
      tokenTextFound = Interlocked.CompareExchange<ItemHandler<TokenText>>(ref this.tokenTextFound, (ItemHandler<TokenText>) Delegate.Remove(comparand, a), comparand);
    }
    while ((object) tokenTextFound != (object) comparand);
  }

  /// <summary>
  /// Counts only stored items; items prepended while suspended or in strict mode are not included.
  /// </summary>
  public int GetCount()
  {
    return this.items.Count;
  }

  /// <summary>
  /// Returns null on an empty list instead of throwing, which OnFirstItemChanged relies on; on a
  /// non-empty list an index out of range still throws from List&lt;T&gt;.
  /// </summary>
  public ReaderBase this[int a]
  {
    get => this.items.Count != 0 ? this.items[a] : (ReaderBase) null;
  }

  /// <summary>
  /// Events come first and in a fixed order: added, then the per-kind found event, then removed,
  /// all before the item is stored, so handlers never see it in the list yet.
  /// </summary>
  public void Prepend(ReaderBase a)
  {
    // While suspended, no event of any kind fires for the item.
    if (!this.suspendDepth.HasValue)
    {
      this.OnItemAdded(a);
      // An IsIgnoreErrors item still raises the added event but skips kind dispatch and the
      // removed event.
      if (!a.IsIgnoreErrors())
      {
        // Throws NotSupportedException for an unsupported kind; by then the added event has
        // already fired and the item is not stored.
        this.DispatchByKind(a);
        // Checked again after the found handlers run, so the removed event fires only if the flag
        // is still clear after dispatch.
        if (!a.IsIgnoreErrors())
          this.OnItemRemoved(a);
      }
    }
    // A strict-mode item leaves here after its events, neither stored nor counted toward
    // suspension.
    if (a.IsStrictMode())
      return;
    // Only a live collection stores the item; an IsIgnoreErrors item here starts suspension
    // instead of being stored.
    if (!this.suspendDepth.HasValue && !a.IsIgnoreErrors())
    {
      this.items.Insert(0, a);
    }
    else
    {
      // From null this gives 1 and starts suspension; while already suspended it adds one level,
      // so that the matching RemoveFirst calls unwind it.
      this.suspendDepth = (this.suspendDepth ?? 0) + 1;
    }
  }

  public void RemoveFirst()
  {
    // While suspended the list is left alone and one suspension level is unwound instead.
    if (!this.suspendDepth.HasValue)
    {
      // Raised before removal so handlers receive the item being popped; on an empty list
      // OnFirstItemChanged raises nothing and nothing is removed.
      this.OnFirstItemChanged();
      if (this.items.Count <= 0)
        return;
      this.items.RemoveAt(0);
    }
    else
    {
      // Each call undoes one suspended Prepend; reaching 0 resets the field to null, so events and
      // storage resume with the next call.
      this.suspendDepth = this.suspendDepth - 1;
      if (this.suspendDepth == 0)
        this.suspendDepth = new int?();
    }
  }

  /// <summary>
  /// ShouldNotify is always called first and, when unlicensed, adds the text's length to the
  /// running total even if the match is then dropped.
  /// </summary>
  public void NotifyTextMatch(ImageSignature a, string s)
  {
    if (!this.ShouldNotify(s))
      return;
    this.OnTextMatched(a, s);
  }

  /// <summary>
  /// Each raiser reads its field once through ?., so a handler list emptied concurrently to null
  /// does not cause a null dereference, and passes this collection as the sender.
  /// </summary>
  protected void OnItemAdded(ReaderBase a) => this.itemAdded?.Invoke((object) this, new ValueEventArgs<ReaderBase>(a));

  protected void OnItemRemoved(ReaderBase a) => this.itemRemoved?.Invoke((object) this, new ValueEventArgs<ReaderBase>(a));

  protected void OnItemFound(DocumentItem a) => this.documentItemFound?.Invoke((object) this, new ValueEventArgs<DocumentItem>(a));

  protected void OnItemFound(ValueItem a) => this.valueItemFound?.Invoke((object) this, new ValueEventArgs<ValueItem>(a));

  protected void OnItemFound(LabeledText a) => this.labeledTextFound?.Invoke((object) this, new ValueEventArgs<LabeledText>(a));

  protected void OnItemFound(ListItem a) => this.listItemFound?.Invoke((object) this, new ValueEventArgs<ListItem>(a));

  protected void OnItemFound(StringSource a) => this.stringSourceFound?.Invoke((object) this, new ValueEventArgs<StringSource>(a));

  protected void OnItemFound(SourceWithLevel a) => this.sourceWithLevelFound?.Invoke((object) this, new ValueEventArgs<SourceWithLevel>(a));

  protected void OnItemFound(TableItem a) => this.tableItemFound?.Invoke((object) this, new ValueEventArgs<TableItem>(a));

  protected void OnItemFound(TextContainer a) => this.textContainerFound?.Invoke((object) this, new ValueEventArgs<TextContainer>(a));

  protected void OnItemFound(LinkItem a) => this.linkItemFound?.Invoke((object) this, new ValueEventArgs<LinkItem>(a));

  protected void OnItemFound(IntPairValue a) => this.intPairValueFound?.Invoke((object) this, new ValueEventArgs<IntPairValue>(a));

  protected void OnItemFound(ImageItem a) => this.imageItemFound?.Invoke((object) this, new ValueEventArgs<ImageItem>(a));

  protected void OnItemFound(TextElement a) => this.textElementFound?.Invoke((object) this, new ValueEventArgs<TextElement>(a));

  protected void OnItemFound(TokenText a) => this.tokenTextFound?.Invoke((object) this, new ValueEventArgs<TokenText>(a));

  /// <summary>
  /// Wraps the signature and text in a NamedValue as the event argument.
  /// </summary>
  protected void OnTextMatched(ImageSignature a, string s) => this.textMatched?.Invoke((object) this, new NamedValue(a, s));

  /// <summary>
  /// Raises the event for the current front item; nothing is raised without subscribers or when the
  /// list is empty.
  /// </summary>
  protected void OnFirstItemChanged()
  {
    // The field is copied before the checks, so a concurrent unsubscribe between check and call
    // cannot leave a null to invoke.
    ItemHandler<ReaderBase> firstItemChanged = this.firstItemChanged;
    ReaderBase a = this[0];
    if (firstItemChanged == null)
      return;
    if (a == null)
      return;
    firstItemChanged.Invoke((object) this, new ValueEventArgs<ReaderBase>(a));
  }

  /// <summary>
  /// Licensed: a match passes only while not suspended, with no length limit. Unlicensed:
  /// suspension is not consulted, and the match passes if its text equals the log path or the
  /// updated total is still accepted by CapacityLimits.IsUnderBufferSize.
  /// </summary>
  private bool ShouldNotify(string a)
  {
    if (this.isLicensed)
      return !this.suspendDepth.HasValue;
    // A null text counts as length 0. Example: texts of 40 and 25 characters leave totalLength at
    // 65, and the second call checks 65, not 25.
    this.totalLength += (a ?? string.Empty).Length;
    // String == compares ordinally, so text equal to the log path passes whatever the accumulated
    // length.
    return a == ResourcePaths.GetLogPath() || CapacityLimits.IsUnderBufferSize(this.totalLength);
  }

  /// <summary>
  /// Routes an item to exactly one found event according to the ItemKind that GetOptions returns.
  /// </summary>
  private void DispatchByKind(ReaderBase a)
  {
    switch (a.GetOptions())
    {
      case ItemKind.Document:
        // The as-cast yields null when the item's runtime type does not match its reported kind,
        // and that null is what the event argument then wraps; no other type check is made.
        this.OnItemFound(a as DocumentItem);
        break;
      case ItemKind.Value:
        this.OnItemFound(a as ValueItem);
        break;
      case ItemKind.LabeledText:
        this.OnItemFound(a as LabeledText);
        break;
      case ItemKind.List:
        this.OnItemFound(a as ListItem);
        break;
      case ItemKind.StringSource:
        this.OnItemFound(a as StringSource);
        break;
      case ItemKind.SourceWithLevel:
        this.OnItemFound(a as SourceWithLevel);
        break;
      case ItemKind.Table:
        this.OnItemFound(a as TableItem);
        break;
      case ItemKind.Image:
        this.OnItemFound(a as ImageItem);
        break;
      case ItemKind.TextElement:
        this.OnItemFound(a as TextElement);
        break;
      case ItemKind.TokenText:
        this.OnItemFound(a as TokenText);
        break;
      case ItemKind.TextContainer:
        this.OnItemFound(a as TextContainer);
        break;
      case ItemKind.Link:
        this.OnItemFound(a as LinkItem);
        break;
      case ItemKind.IntPairValue:
        this.OnItemFound(a as IntPairValue);
        break;
      // Unsupported and any kind not listed above throw rather than being ignored, so a new
      // ItemKind value needs a case here along with its own field, raiser and subscription pair.
      case ItemKind.Unsupported:
      default:
        throw new NotSupportedException(ResourceStrings.GetString(844074640));
    }
  }
}
