/*
 * A serializable group node that pairs a keyed set of binary value stores with a list of child
 * nodes. Its root attribute list is read from the single store created from a BinaryReader. The
 * constructor hooks each store's offset callback, so every reported offset reaches the
 * serializer's handler together with the store's key. WriteRecord binds an offset and a type to a
 * store by key. Child access detaches or attaches nodes through dpss as they are read, stored or
 * added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Aspose.Rendering;

[Configuration(FormatKind.Binary)]
internal sealed class StreamNodeGroup : GarmenixGroup, IRecordWriter
{
    /// <summary>
    /// Both fields carry the Serialized attribute. The parameterless constructor leaves them unset.
    /// </summary>
    [Serialized]
    private Dictionary<string, BinaryValueStore> valueStores;
    [Serialized]
    private IList<GarmenixNode> children;
    [DefaultConstructor]
    public StreamNodeGroup()
    {
    }
    public StreamNodeGroup(BinaryReader reader, IList<GarmenixNode> children, GarmenixNodeSerializer2.OffsetWriteHandler handler)
    {
        // One holder with the handler is shared by every binding, and each binding captures its
        // own dictionary entry for its callback.
        StreamNodeGroup.ChannelHandlerHolder holder = new StreamNodeGroup.ChannelHandlerHolder();
        holder.valueHandler = handler;
        this.valueStores = new Dictionary<string, BinaryValueStore>
        {
            {
                StringTable.GetString(1522912110),
                new BinaryValueStore(reader)
            }
        };
        using (Dictionary<string, BinaryValueStore>.Enumerator enumerator = this.valueStores.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                StreamNodeGroup.ChannelBinding binding = new StreamNodeGroup.ChannelBinding();
                binding.handlerHolder = holder;
                binding.channelEntry = enumerator.Current;
                // The store's offset callback relays each offset, together with this entry's key,
                // to the handler.
                binding.channelEntry.Value.SetOffsetCallback(new Notifier<long>(binding.Relay));
            }
        }
        this.children = children;
    }
    [SpecialName]
    public override AttributeList RootNode()
    {
        // The stored value is cast directly, so any other type makes the cast throw
        // InvalidCastException.
        return (AttributeList)this.valueStores[StringTable.GetString(1522912110)].ReadValue();
    }
    [SpecialName]
    public override int ChildCount()
    {
        return this.children.Count;
    }
    public override GarmenixNode this[int index]
    {
        get
        {
            // The getter calls dpss(this) on every read. The setter, InsertChild and AddChild call
            // dpss(null) before storing.
            GarmenixNode garmenixNode = this.children[index];
            garmenixNode.dpss(this);
            return garmenixNode;
        }
        set
        {
            GarmenixNode garmenixNode = value;
            // Only the indexer setter rejects null. InsertChild and AddChild do not check.
            if (garmenixNode == null)
            {
                throw new ArgumentNullException();
            }
            garmenixNode.dpss(null);
            this.children[index] = garmenixNode;
        }
    }
    public override void InsertChild(int index, GarmenixNode node)
    {
        node.dpss(null);
        this.children.Insert(index, node);
    }
    public override int AddChild(GarmenixNode node)
    {
        node.dpss(null);
        this.children.Add(node);
        // The new child's index is the last position, one less than the new count.
        return this.ChildCount() - 1;
    }
    public override void RemoveChild(GarmenixNode node)
    {
        // Removing or clearing children does not call dpss on them.
        this.children.Remove(node);
    }
    public override void ClearChildren()
    {
        this.children.Clear();
    }
    public void WriteRecord(string key, long offset, Type type)
    {
        // An unknown key throws KeyNotFoundException from the dictionary indexer.
        this.valueStores[key].Bind(offset, type);
    }
    private sealed class ChannelBinding
    {
        public KeyValuePair<string, BinaryValueStore> channelEntry;
        public StreamNodeGroup.ChannelHandlerHolder handlerHolder;
        public ChannelBinding()
        {
        }
        internal void Relay(long offset)
        {
            this.handlerHolder.valueHandler.Invoke(this.channelEntry.Key, offset);
        }
    }
    private sealed class ChannelHandlerHolder
    {
        public GarmenixNodeSerializer2.OffsetWriteHandler valueHandler;
        public ChannelHandlerHolder()
        {
        }
    }
}
