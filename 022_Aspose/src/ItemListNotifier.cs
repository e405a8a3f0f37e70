using System;
using System.Threading;

/// <summary>
/// Represents a stack of document writers that raises an event when an item is pushed.
/// </summary>
internal sealed class ItemListNotifier : AiDocumentContext, IStack<IAiDocumentWriter>
{
    private readonly SynchronizedStack<IAiDocumentWriter> items;
    private EventHandler<ResourceEventArgs> itemAdded;

    /// <summary>
    /// Initializes a new instance of the <see cref="ItemListNotifier" /> class.
    /// </summary>
    public ItemListNotifier()
    {
        this.items = new SynchronizedStack<IAiDocumentWriter>();
    }

    /// <summary>
    /// Registers a handler for item added events
    /// </summary>
    /// 
    /// <param name="handler">Event handler</param>
    public void AddHandler(EventHandler<ResourceEventArgs> handler)
    {
        // Lock-free update: retry until no other thread has changed the delegate between the read
        // and the swap.
        EventHandler<ResourceEventArgs> currentHandler, targetHandler;
        EventHandler<ResourceEventArgs> previousHandler = itemAdded;
        do
        {
            currentHandler = previousHandler;
            targetHandler = currentHandler + handler;
            previousHandler = Interlocked.CompareExchange(ref itemAdded, targetHandler, currentHandler);
        } while (!ReferenceEquals(previousHandler, currentHandler));
    }

    /// <summary>
    /// Un-registers a handler for item added events
    /// </summary>
    /// 
    /// <param name="handler">Event handler</param>
    public void RemoveHandler(EventHandler<ResourceEventArgs> handler)
    {
        EventHandler<ResourceEventArgs> currentHandler, targetHandler;
        EventHandler<ResourceEventArgs> previousHandler = itemAdded;
        do
        {
            currentHandler = previousHandler;
            targetHandler = currentHandler - handler;
            previousHandler = Interlocked.CompareExchange(ref itemAdded, targetHandler, currentHandler);
        } while (!ReferenceEquals(previousHandler, currentHandler));
    }

    /// <summary>
    /// Adds the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void Push(IAiDocumentWriter item)
    {
        // The handler is copied once so a concurrent RemoveHandler cannot make it null between the
        // check and the call.
        EventHandler<ResourceEventArgs> handler = itemAdded;

        if (handler != null)
        {
            ResourceEventArgs args = new ResourceEventArgs();
            args.SetItem(item);
            // Handlers run before the item is on the stack, so they see the count without the new
            // item.
            handler(this, args);
        }

        this.items.Push(item);
    }

    public void Clear()
    {
        // Only reverses the order of the items; none are removed.
        this.items.Reverse();
    }

    public IAiDocumentWriter Pop()
    {
        return this.items.Pop();
    }

    public IAiDocumentWriter Peek()
    {
        return this.items.Peek();
    }
    public IAiDocumentWriter[] PopRange(int index)
    {
        return this.items.PopRange(index);
    }
    public int GetCount()
    {
        return this.items.GetCount();
    }
}
