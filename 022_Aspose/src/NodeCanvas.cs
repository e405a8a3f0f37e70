/*
 * Presents a node list plus three lazily read properties as a GarmenixCanvas. Fill, path and clip
 * each live in a LazyBinaryValue built on the same BinaryReader and keyed by a string-table entry.
 * Register gives one of those values its stream position and type so that its later GetValue can
 * read it. Nodes returned by the indexer get this canvas as parent, while nodes stored through the
 * setter, InsertNode or Add have their parent cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Rendering;

internal sealed partial class NodeCanvas : GarmenixCanvas, ISchemaRegistry
{
    private readonly Dictionary<string, LazyBinaryValue> properties;
    private readonly IList<GarmenixNode> nodes;

    public NodeCanvas(BinaryReader reader, IList<GarmenixNode> nodes, GarmenixNodeSerializer.PositionCallback callback)
    {
        ContextHolder context = new ContextHolder();
        // A single ContextHolder holding the position callback is shared by all three property
        // entries.
        context.contextInfo = callback;

        Dictionary<string, LazyBinaryValue> values = new Dictionary<string, LazyBinaryValue>();
        // Getters, setters and Register look values up by these same keys. Any other name makes
        // the dictionary indexer throw KeyNotFoundException.
        values.Add(StringTable.DecodeString(2109623967), new LazyBinaryValue(reader));
        values.Add(StringTable.DecodeString(2109623948), new LazyBinaryValue(reader));
        values.Add(StringTable.DecodeString(2109623995), new LazyBinaryValue(reader));
        this.properties = values;

        // Each property gets its own EntryHolder pairing its dictionary entry with the shared
        // context. That holder's OnPosition method becomes the value's callback.
        foreach (KeyValuePair<string, LazyBinaryValue> pair in this.properties)
        {
            EntryHolder entryHolder = new EntryHolder();
            entryHolder.holder = context;
            entryHolder.entry = pair;
            pair.Value.SetCallback(new ItemAction<long>(entryHolder.OnPosition));
        }

        // The caller's list is stored as given, so edits made through this canvas appear in that
        // list.
        this.nodes = nodes;
    }

    public override JumpLink GetClip()
    {
        return (JumpLink)this.properties[StringTable.DecodeString(2109623995)].GetValue();
    }

    public override void SetClip(JumpLink value)
    {
        this.properties[StringTable.DecodeString(2109623995)].SetValue(value);
    }

    public override GarmenixPath GetPath()
    {
        return (GarmenixPath)this.properties[StringTable.DecodeString(2109623948)].GetValue();
    }

    public override void SetPath(GarmenixPath value)
    {
        this.properties[StringTable.DecodeString(2109623948)].SetValue(value);
    }

    public override FillStyle GetFill()
    {
        return (FillStyle)this.properties[StringTable.DecodeString(2109623967)].GetValue();
    }

    public override int GetCount()
    {
        return this.nodes.Count;
    }

    public override GarmenixNode this[int index]
    {
        get
        {
            // The parent is assigned each time a node is read, not when it is stored.
            GarmenixNode node = this.nodes[index];
            node.SetParent(this);
            return node;
        }
        set
        {
            GarmenixNode node = value;
            // Only the setter checks for null before changing the node.
            if (node == null)
            {
                throw new ArgumentNullException();
            }

            node.SetParent(null);
            this.nodes[index] = node;
        }
    }

    public override void InsertNode(int index, GarmenixNode node)
    {
        node.SetParent(null);
        this.nodes.Insert(index, node);
    }

    public override int Add(GarmenixNode node)
    {
        node.SetParent(null);
        this.nodes.Add(node);
        // The returned index is the new last position, Count - 1 after the add.
        return this.GetCount() - 1;
    }

    public override void Remove(GarmenixNode node)
    {
        // Removal leaves the node's parent as it is.
        this.nodes.Remove(node);
    }

    public override void Clear()
    {
        this.nodes.Clear();
    }

    public void Register(string name, long position, Type type)
    {
        this.properties[name].Initialize(position, type);
    }

    private sealed class ContextHolder
    {
        public GarmenixNodeSerializer.PositionCallback contextInfo;
    }

    private sealed partial class EntryHolder
    {
        public ContextHolder holder;
        public KeyValuePair<string, LazyBinaryValue> entry;
    }
}
