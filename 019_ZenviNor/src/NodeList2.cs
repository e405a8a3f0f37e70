using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

/// <summary>
/// Node list class.
/// </summary>
internal sealed class NodeList2 : IPluginHost
{
    /// <summary>
    /// The items
    /// </summary>
    private readonly List<IVisitorTarget> encode;
    /// <summary>
    /// The source
    /// </summary>
    private Stream Source;
    /// <summary>
    /// Initializes a new instance of the <see cref="NodeList2"/> class.
    /// </summary>
    internal NodeList2()
    {
        encode = new List<IVisitorTarget>();
    }

    /// <summary>
    /// Returns <c>true</c> if the list holds no items; otherwise, <c>false</c>.
    /// </summary>
    public bool IsOpen()
    {
        // This is true only while no item has been added.
        return this.encode.Count == 0;
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    public Stream GetStream()
    {
        return this.Source;
    }

    /// <summary>
    /// Sets the stream.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetStream(Stream value)
    {
        Source = value;
    }

    /// <summary>
    /// Gets the items.
    /// </summary>
    public ReadOnlyCollection<IVisitorTarget> GetItems()
    {
        return encode.AsReadOnly();
    }

    /// <summary>
    /// Loads this list from the specified entry stream.
    /// </summary>
    /// <param name="stream">The entry stream.</param>
    public void SetHandler(EntryStream stream)
    {
        stream.TryLoad(this);
    }

    /// <summary>
    /// Adds the specified item.
    /// </summary>
    /// <param name="item">The item.</param>
    public void AddItem(IVisitorTarget item)
    {
        // Null items are skipped silently, so every stored item is non-null.
        if (item == null)
        {
            return;
        }
        encode.Add(item);
    }

    /// <summary>
    /// Accepts the visitor.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    public void SetHandler(IStreamSource2 visitor)
    {
        // The list registers with the visitor before its items are visited, in the order they were
        // added.
        visitor.AddSource((IPluginHost)this);
        foreach (var @object in GetItems())
        {
            @object.AcceptVisitor(visitor);
        }
    }

    /// <summary>
    /// Creates a new item.
    /// </summary>
    /// <returns></returns>
    public IVisitorTarget GetActive()
    {
        // Each call returns a new item with three empty strings, and it is not added to this list.
        return new NamedReference4(string.Empty, string.Empty, string.Empty);
    }
}
