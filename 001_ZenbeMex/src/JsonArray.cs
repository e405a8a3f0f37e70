/*
 * Represents a JSON array node whose children are held either as an unparsed DataNode or as a
 * List<JsonNode>. The Items property turns the wrapped element into a list on first use and then
 * drops sourceElement. Clone and WriteTo inspect the state first, so an untouched array can be
 * copied or written straight from the element without building the list. Every child entering the
 * list gets epfe(this), and every child leaving it has fkqs cleared by DetachParent. ReadState and
 * InitializeList order their reads and writes around memory barriers, so a reader that sees
 * sourceElement already cleared also sees the published list.
 */
#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

/// <summary>
/// The debugger proxy holds only the array reference; its DebugItem struct marks its field
/// RootHidden so the wrapped node's members show inline.
/// </summary>
[DebuggerTypeProxy(typeof(JsonArray.DebugView))]
internal sealed class JsonArray : JsonNode, IList<JsonNode>, ICollection<JsonNode>, IEnumerable<JsonNode>, IEnumerable
{
    /// <summary>
    /// Unparsed backing data, set only by the lazy constructor; InitializeList or Clear later sets
    /// it to null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DataNode? sourceElement;

    /// <summary>
    /// Materialized children, which may include null entries; null until an initializing
    /// constructor runs or Items is first read.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<JsonNode>? items;

    public JsonArray(DebugFlag? options = null) : base(options)
    {
    }

    public JsonArray(DebugFlag options, params JsonNode[] items) : base(options)
    {
        InitializeItems(items);
    }

    public JsonArray(DebugFlag options, params ReadOnlyBuffer<JsonNode> items) : base(options)
    {
        InitializeItems(items);
    }

    public JsonArray(params JsonNode[] items) : base(null)
    {
        InitializeItems(items);
    }

    public JsonArray(params ReadOnlyBuffer<JsonNode> items) : base(null)
    {
        InitializeItems(items);
    }

    /// <summary>
    /// Lazy constructor: no child is read from the element until Items is first used.
    /// </summary>
    internal JsonArray(DataNode element, DebugFlag? options = null) : base(options)
    {
        sourceElement = element;
    }

    internal override DataNode? GetSourceElement()
    {
        return sourceElement;
    }

    private protected override JsonValueKind GetJsonType()
    {
        return JsonValueKind.Array;
    }

    internal override JsonNode Clone()
    {
        // If the list already exists, it takes priority over any element that is still set.
        ReadState(out List<JsonNode>? list, out DataNode? element);
        if (list == null)
        {
            if (!element.HasValue)
            {
                // Neither backing field is set, so the copy is simply an empty array with the same
                // options.
                return new JsonArray(epfe());
            }
            DataNode source = element.Value;
            // The copy stays lazy, built from source.dvbo() instead of from materialized children.
            return new JsonArray(source.dvbo(), epfe());
        }
        // Copies go in through Add so each receives epfe(clone), and null entries stay null
        // through the ?. call; the list is pre-sized to the source count.
        JsonArray clone = new JsonArray(epfe()) { items = new List<JsonNode>(list.Count) };
        for (int i = 0; i < list.Count; i++)
        {
            clone.Add(list[i]?.Clone()!);
        }
        return clone;
    }

    internal override bool DeepEquals(JsonNode other)
    {
        // JsonObjectNode is rejected before the JsonObject case is tried, so the order of these
        // checks matters.
        if (other is JsonObjectNode)
        {
            return false;
        }
        if (other is JsonObject jsonObject)
        {
            // Comparison with a JsonObject is handed to that object's own DeepEquals with the
            // arguments swapped.
            return jsonObject.DeepEquals(this);
        }
        if (other is JsonArray array)
        {
            // Both arrays are materialized here; equal length is required, then each position is
            // compared pairwise with JsonNode.epfj.
            List<JsonNode> list = Items;
            List<JsonNode> otherList = array.Items;
            if (list.Count != otherList.Count)
            {
                return false;
            }
            for (int i = 0; i < list.Count; i++)
            {
                if (!JsonNode.epfj(list[i], otherList[i]))
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    internal int IndexOfItem(JsonNode item)
    {
        return Items.IndexOf(item);
    }

    /// <summary>
    /// Copies into a new list so later writes to the caller's array do not change this node; null
    /// entries are kept and skipped by the ?. call.
    /// </summary>
    private void InitializeItems(JsonNode[] array)
    {
        List<JsonNode> list = new List<JsonNode>(array);
        for (int i = 0; i < list.Count; i++)
        {
            list[i]?.epfe(this);
        }
        items = list;
    }

    /// <summary>
    /// Same as the array overload, but copies element by element from the buffer using GetLength
    /// and the indexer.
    /// </summary>
    private void InitializeItems(ReadOnlyBuffer<JsonNode> buffer)
    {
        List<JsonNode> list = new List<JsonNode>(buffer.GetLength());
        for (int i = 0; i < buffer.GetLength(); i++)
        {
            list.Add(buffer[i]);
        }
        for (int i = 0; i < list.Count; i++)
        {
            list[i]?.epfe(this);
        }
        items = list;
    }

    /// <summary>
    /// An Array element gives a lazy JsonArray, a Null element gives null, and any other kind
    /// throws InvalidOperationException.
    /// </summary>
    public static JsonArray? FromSourceElement(DataNode element, DebugFlag? options)
    {
        JsonValueKind kind = element.dval();
        JsonArray? result;
        if (kind == JsonValueKind.Array)
        {
            result = new JsonArray(element, options);
        }
        else if (kind == JsonValueKind.Null)
        {
            result = null;
        }
        else
        {
            throw new InvalidOperationException(ResourceHelper.FormatResource(ResourceHelper.GetText1246186535(), StringTable.cgza(1247191563)));
        }
        return result;
    }

    [ResourceKey("Creating JsonValue instances with non-primitive types is not compatible with trimming. It can result in non-primitive types being serialized, which may have their members trimmed.")]
    [LookupName("Creating JsonValue instances with non-primitive types requires generating code at runtime.")]
    public void AddValue<T>(T value)
    {
        // The value is wrapped by JsonNode.epff with this array's options, then goes through Add
        // like any other child.
        JsonNode node = JsonNode.epff<T>(value, epfe());
        Add(node);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<JsonNode> Items
    {
        // Any read through Items forces materialization, including Count, Contains, IndexOf and
        // enumeration.
        get { return items ?? InitializeList(); }
    }

    private protected override JsonNode GetItem(int index)
    {
        return Items[index];
    }

    private protected override void SetItem(int index, JsonNode value)
    {
        // The new value gets epfe(this) first; the old occupant then has fkqs cleared before it is
        // overwritten.
        value?.epfe(this);
        DetachParent(Items[index]);
        Items[index] = value!;
    }

    internal override void WriteIndexPath(ref JsonTextBuffer path, JsonNode child)
    {
        // The parent chain writes its segments first, so this array's segment follows them; a
        // child at position 2 appends "[2]".
        fkqs?.WriteIndexPath(ref path, this);
        if (child != null)
        {
            int index = Items.IndexOf(child);
            path.agxg('[');
            path.agxg(index.ToString());
            path.agxg(']');
        }
    }

    public override void WriteTo(JsonWriter2 writer, SerializationContext? options = null)
    {
        if (writer == null)
        {
            ErrorReporter3.epis(StringTable.cgza(1246182495));
        }
        ReadState(out List<JsonNode>? list, out DataNode? element);
        // A still-lazy array is written directly from its element via dvak, so writing never
        // forces materialization.
        if (list == null && element.HasValue)
        {
            DataNode source = element.Value;
            source.dvak(writer);
            return;
        }
        // Otherwise the children are bracketed by dmuv and dmuy, with dmvf written in place of
        // each null entry.
        writer.dmuv();
        foreach (JsonNode item in Items)
        {
            if (item == null)
            {
                writer.dmvf();
            }
            else
            {
                item.WriteTo(writer, options);
            }
        }
        writer.dmuy();
    }

    private List<JsonNode> InitializeList()
    {
        // The list is rebuilt only when it is still null; an existing list is returned unchanged.
        ReadState(out List<JsonNode>? list, out DataNode? element);
        if (list == null)
        {
            if (element.HasValue)
            {
                DataNode source = element.Value;
                list = new List<JsonNode>(source.dvam());
                DataNode.ElementEnumerator children = source.dvbm();
                DataNode.ElementEnumerator enumerator = children.dvbu();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        // Each child element is converted with JsonConverterFactory.ReadValue
                        // using this array's options, and a null result is stored as a null entry.
                        JsonNode node = JsonConverterFactory.ReadValue(enumerator.Current, epfe());
                        node?.epfe(this);
                        list.Add(node!);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
            else
            {
                list = new List<JsonNode>();
            }
            // The list is published before sourceElement is cleared, and the barrier keeps that
            // order; ReadState reads the fields in the reverse order to match.
            items = list;
            Interlocked.MemoryBarrier();
            sourceElement = null;
        }
        return list;
    }

    private void ReadState(out List<JsonNode>? list, out DataNode? element)
    {
        // sourceElement is read before items, with a barrier between them, so seeing the element
        // cleared implies the list write is visible.
        element = sourceElement;
        Interlocked.MemoryBarrier();
        list = items;
    }

    public int Count
    {
        get { return Items.Count; }
    }

    public void Add(JsonNode item)
    {
        item?.epfe(this);
        Items.Add(item!);
    }

    public void Clear()
    {
        // A lazy array becomes empty just by dropping sourceElement, since Items will later build
        // an empty list.
        List<JsonNode>? list = items;
        if (list == null)
        {
            sourceElement = null;
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            DetachParent(list[i]);
        }
        list.Clear();
    }

    public bool Contains(JsonNode item)
    {
        return Items.Contains(item);
    }

    public int IndexOf(JsonNode item)
    {
        return Items.IndexOf(item);
    }

    public void Insert(int index, JsonNode item)
    {
        item?.epfe(this);
        Items.Insert(index, item!);
    }

    public bool Remove(JsonNode item)
    {
        // Only an item that was actually found and removed has its fkqs cleared.
        if (Items.Remove(item))
        {
            DetachParent(item);
            return true;
        }
        return false;
    }

    public void RemoveAt(int index)
    {
        // The item is captured before removal so it can be detached afterwards.
        JsonNode item = Items[index];
        Items.RemoveAt(index);
        DetachParent(item);
    }

    void ICollection<JsonNode>.CopyTo(JsonNode[] array, int arrayIndex)
    {
        Items.CopyTo(array, arrayIndex);
    }

    public IEnumerator<JsonNode> GetEnumerator()
    {
        return Items.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return ((IEnumerable)Items).GetEnumerator();
    }

    bool ICollection<JsonNode>.IsReadOnly
    {
        get { return false; }
    }

    /// <summary>
    /// Null entries are allowed in the list, so this tolerates null.
    /// </summary>
    private static void DetachParent(JsonNode? item)
    {
        if (item != null)
        {
            item.fkqs = null;
        }
    }

    [ExcludeFromCodeCoverage]
    private sealed class DebugView
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly JsonArray array;

        public DebugView(JsonArray array)
        {
            this.array = array;
        }

        internal struct DebugItem
        {
            [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
            public JsonNode Item;
        }
    }
}
