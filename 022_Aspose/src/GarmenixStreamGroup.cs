/*
 * Wraps a BinaryReader in a StreamHandle stored under one fixed key and manages a caller-supplied
 * list of child nodes. Construction registers a callback on each stream entry through a capture
 * object that holds the entry and a shared LoadContext carrying the write callback. GetContent
 * asks that same handle for its value and casts it to GarmenixContent. The child accessors call
 * abmv on nodes: the indexer getter passes this group, while set, insert and add pass null before
 * storing the node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Rendering;
internal sealed partial class GarmenixStreamGroup: GarmenixGroup, IGarmenixGroup
{
    private readonly Dictionary<string, StreamHandle> streams;
    private readonly IList<GarmenixNode> children;
    public GarmenixStreamGroup(BinaryReader reader, IList<GarmenixNode> nodes, SectionWriter.EntryWriteCallback dataSource)
    {
        LoadContext loadContext = new LoadContext();
        loadContext.context = dataSource;
        // The dictionary is built with exactly one entry, so the loop below runs once, for the
        // reader's handle.
        this.streams = new Dictionary<string, StreamHandle> { { StringTable.szd(1625599358), new StreamHandle(reader) } };
        foreach (KeyValuePair<string, StreamHandle> keyValuePair in this.streams)
        {
            StreamEntryCapture capture = new StreamEntryCapture();
            capture.loadContext = loadContext;
            capture.entry = keyValuePair;
            // capture.wwu is handed to the handle as a callback; the capture object holds the
            // entry and loadContext that the callback can reach.
            capture.entry.Value.tmr(new Action1<long>(capture.wwu));
        }
        // The caller's list itself is stored, so changes made through this group appear in that
        // list and changes to it appear here.
        this.children = nodes;
    }
    public override GarmenixContent GetContent()
    {
        return (GarmenixContent)this.streams[StringTable.szd(1625599358)].tmr();
    }
    public override int ChildCount()
    {
        return this.children.Count;
    }
    public override GarmenixNode this[int index]
    {
        get
        {
            GarmenixNode node = this.children[index];
            node.abmv(this);
            return node;
        }
        set
        {
            GarmenixNode node = value;
            if (node == null)
            {
                // The setter rejects null before touching the list, leaving the stored child
                // unchanged.
                throw new ArgumentNullException();
            }
            node.abmv(null);
            this.children[index] = node;
        }
    }
    public override void InsertChild(int index, GarmenixNode node)
    {
        node.abmv(null);
        this.children.Insert(index, node);
    }
    public override int AddChild(GarmenixNode node)
    {
        node.abmv(null);
        this.children.Add(node);
        // The new node sits at the end, so its index is Count - 1; adding to a group of 3 children
        // returns 3.
        return this.ChildCount() - 1;
    }
    public override void RemoveChild(GarmenixNode node)
    {
        // IList.Remove drops only the first matching occurrence and does nothing if the node is
        // absent; abmv is not called.
        this.children.Remove(node);
    }
    public override void ClearChildren()
    {
        this.children.Clear();
    }
    private sealed class LoadContext
    {
        public SectionWriter.EntryWriteCallback context;
        public LoadContext()
        {
        }
    }
    private sealed partial class StreamEntryCapture
    {
        public KeyValuePair<string, StreamHandle> entry;
        public LoadContext loadContext;
        public StreamEntryCapture()
        {
        }
    }
}
