/*
 * Keeps a front-inserted list of elements and a nullable nesting counter, and raises events as
 * elements enter and leave. Add first notifies general subscribers and lets non-enabled elements
 * reach a handler chosen by their kind. It then either pushes the element to index 0 or, for an
 * enabled one, starts or deepens a nesting count that suspends further notifications and storage.
 * RemoveFirst mirrors this: it pops index 0 outside nesting and unwinds the counter inside it.
 * Failed lookups pass through a reporting filter that depends on a flag read once at construction,
 * and subscriptions change through lock-free compare-and-swap loops.
 */
using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Stack of elements that tracks nesting and notifies subscribers about changes.
/// </summary>
internal class ElementCollection2
{
    /// <summary>
    /// The newest stored element sits at index 0, where Add inserts and RemoveFirst removes.
    /// </summary>
    private readonly List<OptionsBase> items;
    private readonly bool activated;
    /// <summary>
    /// Null while not nested; otherwise the number of nesting Add calls not yet matched by
    /// RemoveFirst. It never rests at 0, because RemoveFirst resets it to null on reaching 0.
    /// </summary>
    private int? depth;
    /// <summary>
    /// Running sum of text lengths seen by ShouldReport when activated is false; it only grows and
    /// is never reset.
    /// </summary>
    private int totalLength;
    /// <summary>
    /// General notification chains; Subscribe and Unsubscribe replace each chain whole rather than
    /// mutating it.
    /// </summary>
    private ChangeHandler<OptionsBase> itemInserted;
    private ChangeHandler<OptionsBase> itemAppended;
    private ChangeHandler<OptionsBase> itemRemoved;
    private LookupFailedHandler lookupFailed;
    /// <summary>
    /// Per-kind chains, raised only from DispatchByKind for elements whose reported kind matches.
    /// </summary>
    private ChangeHandler<DocumentStart> documentStartHandlers;
    private ChangeHandler<ElementNode1> elementNode1Handlers;
    private ChangeHandler<ElementNode2> elementNode2Handlers;
    private ChangeHandler<DocumentHolder2> documentHolderHandlers;
    private ChangeHandler<TextValue5> textValueHandlers;
    private ChangeHandler<ElementNode5> elementNode5Handlers;
    private ChangeHandler<ElementNode6> elementNode6Handlers;
    private ChangeHandler<ContentNode> contentNodeHandlers;
    private ChangeHandler<ValueHolder6> valueHolderHandlers;
    private ChangeHandler<Dimensions3> dimensionsHandlers;
    private ChangeHandler<EmptyLineNode> emptyLineHandlers;
    private ChangeHandler<LabelContent> labelContentHandlers;
    private ChangeHandler<NamedTextNode> namedTextHandlers;

    public ElementCollection2()
    {
        items = new List<OptionsBase>();
        totalLength = 0;
        // Captured once, so ShouldReport keeps using this value for the life of the instance.
        activated = LayoutMath.IsActivated();
    }

    public void AddItemInsertedHandler(ChangeHandler<OptionsBase> handler)
    {
        Subscribe(ref itemInserted, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<OptionsBase> handler)
    {
        Unsubscribe(ref itemInserted, handler);
    }

    public void AddItemAppendedHandler(ChangeHandler<OptionsBase> handler)
    {
        Subscribe(ref itemAppended, handler);
    }

    public void RemoveItemAppendedHandler(ChangeHandler<OptionsBase> handler)
    {
        Unsubscribe(ref itemAppended, handler);
    }

    public void AddItemRemovedHandler(ChangeHandler<OptionsBase> handler)
    {
        Subscribe(ref itemRemoved, handler);
    }

    public void RemoveItemRemovedHandler(ChangeHandler<OptionsBase> handler)
    {
        Unsubscribe(ref itemRemoved, handler);
    }

    public void AddLookupFailedHandler(LookupFailedHandler handler)
    {
        Subscribe(ref lookupFailed, handler);
    }

    public void RemoveLookupFailedHandler(LookupFailedHandler handler)
    {
        Unsubscribe(ref lookupFailed, handler);
    }

    /// <summary>
    /// Despite the shared name, these typed overloads attach to the per-kind dispatch chains raised
    /// from DispatchByKind, not to the general itemInserted chain; the handler's delegate type
    /// selects the overload.
    /// </summary>
    public void AddItemInsertedHandler(ChangeHandler<DocumentStart> handler)
    {
        Subscribe(ref documentStartHandlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<DocumentStart> handler)
    {
        Unsubscribe(ref documentStartHandlers, handler);
    }

    public void AddItemInsertedHandler(ChangeHandler<ElementNode1> handler)
    {
        Subscribe(ref elementNode1Handlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<ElementNode1> handler)
    {
        Unsubscribe(ref elementNode1Handlers, handler);
    }

    public void AddItemInsertedHandler(ChangeHandler<ElementNode2> handler)
    {
        Subscribe(ref elementNode2Handlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<ElementNode2> handler)
    {
        Unsubscribe(ref elementNode2Handlers, handler);
    }

    public void AddItemInsertedHandler(ChangeHandler<DocumentHolder2> handler)
    {
        Subscribe(ref documentHolderHandlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<DocumentHolder2> handler)
    {
        Unsubscribe(ref documentHolderHandlers, handler);
    }

    public void AddItemInsertedHandler(ChangeHandler<TextValue5> handler)
    {
        Subscribe(ref textValueHandlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<TextValue5> handler)
    {
        Unsubscribe(ref textValueHandlers, handler);
    }

    public void AddItemInsertedHandler(ChangeHandler<ElementNode5> handler)
    {
        Subscribe(ref elementNode5Handlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<ElementNode5> handler)
    {
        Unsubscribe(ref elementNode5Handlers, handler);
    }

    public void AddItemInsertedHandler(ChangeHandler<ElementNode6> handler)
    {
        Subscribe(ref elementNode6Handlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<ElementNode6> handler)
    {
        Unsubscribe(ref elementNode6Handlers, handler);
    }

    public void AddItemInsertedHandler(ChangeHandler<ContentNode> handler)
    {
        Subscribe(ref contentNodeHandlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<ContentNode> handler)
    {
        Unsubscribe(ref contentNodeHandlers, handler);
    }

    public void AddItemInsertedHandler(ChangeHandler<ValueHolder6> handler)
    {
        Subscribe(ref valueHolderHandlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<ValueHolder6> handler)
    {
        Unsubscribe(ref valueHolderHandlers, handler);
    }

    public void AddItemInsertedHandler(ChangeHandler<Dimensions3> handler)
    {
        Subscribe(ref dimensionsHandlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<Dimensions3> handler)
    {
        Unsubscribe(ref dimensionsHandlers, handler);
    }

    public void AddItemInsertedHandler(ChangeHandler<EmptyLineNode> handler)
    {
        Subscribe(ref emptyLineHandlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<EmptyLineNode> handler)
    {
        Unsubscribe(ref emptyLineHandlers, handler);
    }

    public void AddItemInsertedHandler(ChangeHandler<LabelContent> handler)
    {
        Subscribe(ref labelContentHandlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<LabelContent> handler)
    {
        Unsubscribe(ref labelContentHandlers, handler);
    }

    public void AddItemInsertedHandler(ChangeHandler<NamedTextNode> handler)
    {
        Subscribe(ref namedTextHandlers, handler);
    }

    public void RemoveItemInsertedHandler(ChangeHandler<NamedTextNode> handler)
    {
        Unsubscribe(ref namedTextHandlers, handler);
    }

    /// <summary>
    /// Gets the number of stored items.
    /// </summary>
    public int Count()
    {
        return items.Count;
    }

    /// <summary>
    /// Returns null on an empty list instead of throwing, and OnItemRemoved relies on that for
    /// index 0; on a non-empty list an out-of-range index still throws from List.
    /// </summary>
    public OptionsBase this[int index]
    {
        get
        {
            if (items.Count == 0)
            {
                return null;
            }

            return items[index];
        }
    }

    /// <summary>
    /// Example on a fresh instance: adding an enabled A sets depth to 1 and stores nothing; adding
    /// B then raises no events and sets depth to 2; two RemoveFirst calls bring depth to 1 and then
    /// back to null.
    /// </summary>
    public void Add(OptionsBase item)
    {
        // Notifications happen only outside nesting; inside it, Add only adjusts depth.
        if (!depth.HasValue)
        {
            OnItemInserted(item);
            if (!item.IsEnabled())
            {
                DispatchByKind(item);
                // IsEnabled is read again after the per-kind handlers run, so the appended event
                // fires only if the element is still not enabled at that point.
                if (!item.IsEnabled())
                {
                    OnItemAppended(item);
                }
            }
        }

        // Strict elements still get their notifications above but leave both the list and depth
        // untouched.
        if (item.IsStrict())
        {
            return;
        }

        // Outside nesting, a non-enabled element is pushed to the front and does not count toward
        // depth.
        if (!depth.HasValue && !item.IsEnabled())
        {
            items.Insert(0, item);
            return;
        }

        // An enabled element outside nesting starts nesting at 1; any non-strict element added
        // while nested deepens it by 1, whatever its enabled state.
        if (!depth.HasValue)
        {
            depth = 0;
        }

        depth++;
    }

    public void RemoveFirst()
    {
        // Outside nesting, subscribers see the front element before it is removed; on an empty
        // list no event fires and nothing is removed.
        if (!depth.HasValue)
        {
            OnItemRemoved();
            if (items.Count > 0)
            {
                items.RemoveAt(0);
                return;
            }
        }
        else
        {
            // Inside nesting the list is untouched; reaching 0 restores null so that the next Add
            // notifies again.
            depth--;
            if (depth == 0)
            {
                depth = null;
            }
        }
    }

    /// <summary>
    /// ShouldReport may grow totalLength, so every call is counted even when nothing is reported.
    /// </summary>
    public void ReportFailure(FontDescriptor font, string text)
    {
        if (ShouldReport(text))
        {
            OnLookupFailed(font, text);
        }
    }

    protected virtual void OnItemInserted(OptionsBase item)
    {
        // Copying the field to a local means a concurrent Unsubscribe that empties the chain
        // cannot change the value between the null check and the call.
        ChangeHandler<OptionsBase> handler = itemInserted;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<OptionsBase>(item));
        }
    }

    protected virtual void OnItemAppended(OptionsBase item)
    {
        ChangeHandler<OptionsBase> handler = itemAppended;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<OptionsBase>(item));
        }
    }

    protected virtual void OnElementDispatched(DocumentStart element)
    {
        ChangeHandler<DocumentStart> handler = documentStartHandlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<DocumentStart>(element));
        }
    }

    protected virtual void OnElementDispatched(ElementNode1 element)
    {
        ChangeHandler<ElementNode1> handler = elementNode1Handlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<ElementNode1>(element));
        }
    }

    protected virtual void OnElementDispatched(ElementNode2 element)
    {
        ChangeHandler<ElementNode2> handler = elementNode2Handlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<ElementNode2>(element));
        }
    }

    protected virtual void OnElementDispatched(DocumentHolder2 element)
    {
        ChangeHandler<DocumentHolder2> handler = documentHolderHandlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<DocumentHolder2>(element));
        }
    }

    protected virtual void OnElementDispatched(TextValue5 element)
    {
        ChangeHandler<TextValue5> handler = textValueHandlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<TextValue5>(element));
        }
    }

    protected virtual void OnElementDispatched(ElementNode5 element)
    {
        ChangeHandler<ElementNode5> handler = elementNode5Handlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<ElementNode5>(element));
        }
    }

    protected virtual void OnElementDispatched(ElementNode6 element)
    {
        ChangeHandler<ElementNode6> handler = elementNode6Handlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<ElementNode6>(element));
        }
    }

    protected virtual void OnElementDispatched(ContentNode element)
    {
        ChangeHandler<ContentNode> handler = contentNodeHandlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<ContentNode>(element));
        }
    }

    protected virtual void OnElementDispatched(ValueHolder6 element)
    {
        ChangeHandler<ValueHolder6> handler = valueHolderHandlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<ValueHolder6>(element));
        }
    }

    protected virtual void OnElementDispatched(Dimensions3 element)
    {
        ChangeHandler<Dimensions3> handler = dimensionsHandlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<Dimensions3>(element));
        }
    }

    protected virtual void OnElementDispatched(EmptyLineNode element)
    {
        ChangeHandler<EmptyLineNode> handler = emptyLineHandlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<EmptyLineNode>(element));
        }
    }

    protected virtual void OnElementDispatched(LabelContent element)
    {
        ChangeHandler<LabelContent> handler = labelContentHandlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<LabelContent>(element));
        }
    }

    protected virtual void OnElementDispatched(NamedTextNode element)
    {
        ChangeHandler<NamedTextNode> handler = namedTextHandlers;
        if (handler != null)
        {
            handler(this, new PropertiesEventArgs<NamedTextNode>(element));
        }
    }

    protected virtual void OnLookupFailed(FontDescriptor font, string text)
    {
        LookupFailedHandler handler = lookupFailed;
        if (handler != null)
        {
            handler(this, new NameHolder(font, text));
        }
    }

    protected virtual void OnItemRemoved()
    {
        ChangeHandler<OptionsBase> handler = itemRemoved;
        // Reads the front element through the indexer, which yields null on an empty list, so no
        // event fires when there is nothing to remove.
        OptionsBase first = this[0];
        if (handler != null && first != null)
        {
            handler(this, new PropertiesEventArgs<OptionsBase>(first));
        }
    }

    private bool ShouldReport(string text)
    {
        if (activated)
        {
            // When activated, only nesting matters: failures are reported outside nesting and
            // suppressed inside it.
            return !depth.HasValue;
        }

        // Null text counts as length 0. Example: texts of length 5 and then 7 leave totalLength at
        // 12, and the second call asks IsBelowCapacity(12); a text equal to the evaluation message
        // is reported whatever the total.
        totalLength += (text ?? string.Empty).Length;
        return text == EvaluationMessages2.GetEvaluationMessage() || LayoutMath.IsBelowCapacity(totalLength);
    }

    private void DispatchByKind(OptionsBase item)
    {
        // Picks the typed event from the element's reported kind; because the cast uses as, an
        // element whose runtime type does not match that kind arrives as null in the event args.
        switch (item.GetContext())
        {
            case ElementKind2.DocumentStart:
                OnElementDispatched(item as DocumentStart);
                return;
            case ElementKind2.ElementNode1:
                OnElementDispatched(item as ElementNode1);
                return;
            case ElementKind2.ElementNode2:
                OnElementDispatched(item as ElementNode2);
                return;
            case ElementKind2.DocumentHolder:
                OnElementDispatched(item as DocumentHolder2);
                return;
            case ElementKind2.TextValue:
                OnElementDispatched(item as TextValue5);
                return;
            case ElementKind2.ElementNode5:
                OnElementDispatched(item as ElementNode5);
                return;
            case ElementKind2.ElementNode6:
                OnElementDispatched(item as ElementNode6);
                return;
            case ElementKind2.EmptyLine:
                OnElementDispatched(item as EmptyLineNode);
                return;
            case ElementKind2.LabelContent:
                OnElementDispatched(item as LabelContent);
                return;
            case ElementKind2.NamedText:
                OnElementDispatched(item as NamedTextNode);
                return;
            case ElementKind2.Content:
                OnElementDispatched(item as ContentNode);
                return;
            case ElementKind2.ValueHolder:
                OnElementDispatched(item as ValueHolder6);
                return;
            case ElementKind2.Dimensions:
                OnElementDispatched(item as Dimensions3);
                return;
            default:
                // Any kind without a case throws here, after itemInserted has already fired, so
                // Add ends without storing the element or changing depth.
                throw new NotSupportedException("Element isn't supported");
        }
    }

    private static void Subscribe<T>(ref T field, T handler) where T : Delegate
    {
        // Retries until no other thread replaced the field between the read and the swap.
        // CompareExchange returns the value it found, and a mismatch with observed means the chain
        // was built from a stale read. Delegate.Combine with a null side returns the other side,
        // so the first subscription needs no special case.
        T current = field;
        T observed;
        do
        {
            observed = current;
            T combined = (T)Delegate.Combine(observed, handler);
            current = Interlocked.CompareExchange(ref field, combined, observed);
        }
        while (!ReferenceEquals(current, observed));
    }

    private static void Unsubscribe<T>(ref T field, T handler) where T : Delegate
    {
        T current = field;
        T observed;
        do
        {
            observed = current;
            // Delegate.Remove drops the last matching occurrence and returns null once the chain
            // is empty, which is why callers test for null before invoking; an unknown handler
            // leaves the chain unchanged.
            T reduced = (T)Delegate.Remove(observed, handler);
            current = Interlocked.CompareExchange(ref field, reduced, observed);
        }
        while (!ReferenceEquals(current, observed));
    }
}
