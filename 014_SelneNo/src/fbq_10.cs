/*
 * Declares an UnderlayDefinition that stamps the PDFDEFINITION object type when constructed, and a
 * path whose five properties live in BinaryValueStore entries built over one shared reader. Each
 * store reports offset changes back through the handler given to the constructor, tagged with its
 * own key. WriteRecord binds a key to an offset and a type. Child nodes live in a caller-supplied
 * list; their parent link is set when a node is read and cleared when one is stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Rendering;
using static SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed class PdfDefinitionObject : UnderlayDefinition
{
    public PdfDefinitionObject()
    {
        // The type tag is set in the constructor, so every instance carries it from creation on.
        this.SetObjectType(CadObjectTypeName.PDFDEFINITION);
    }
}

[Configuration(FormatKind.Svg)]
internal sealed class LazyGarmenixPath : GarmenixPath, IRecordWriter
{
    [Serialized]
    private Dictionary<string, BinaryValueStore> values;

    [Serialized]
    private IList<GarmenixNode> nodes;

    public LazyGarmenixPath(BinaryReader reader, IList<GarmenixNode> nodes, GarmenixNodeSerializer2.OffsetWriteHandler offsetWriteHandler)
    {
        // Wrapping the handler in an anonymous object gives each lambda below one shared reference
        // to capture.
        var onChangeData = new { Callback = offsetWriteHandler };
        // All five stores read from the same reader. The accessors below look up these same
        // string-table keys, and a key not in this dictionary makes the indexer throw
        // KeyNotFoundException.
        this.values = new Dictionary<string, BinaryValueStore>
        {
            { StringTable.GetString(1522912110), new BinaryValueStore(reader) },
            { StringTable.GetString(1522912089), new BinaryValueStore(reader) },
            { StringTable.GetString(1522912050), new BinaryValueStore(reader) },
            { StringTable.GetString(1522912036), new BinaryValueStore(reader) },
            { StringTable.GetString(1522912066), new BinaryValueStore(reader) }
        };

        foreach (KeyValuePair<string, BinaryValueStore> entry in this.values)
        {
            // In current C# each foreach iteration gets its own entry variable, so each callback
            // reports its own key along with the new offset.
            entry.Value.SetOffsetCallback(new Notifier<long>((offset) => onChangeData.Callback(entry.Key, offset)));
        }

        // The list is kept by reference, not copied, so every node change made here also shows in
        // the caller's list.
        this.nodes = nodes;
    }

    /// <summary>
    /// Leaves values and nodes null, so both must be assigned before any accessor is called.
    /// </summary>
    [DefaultConstructor]
    protected LazyGarmenixPath()
    {
    }

    public override PenStyle2 GetOutline()
    {
        // Each getter casts whatever the store returns; a stored value of another type makes the
        // cast throw InvalidCastException.
        return (PenStyle2)this.values[StringTable.GetString(1522912050)].ReadValue();
    }

    public override void SetOutline(PenStyle2 value)
    {
        this.values[StringTable.GetString(1522912050)].WriteValue(value);
    }

    public override BrushBase GetTransform()
    {
        return (BrushBase)this.values[StringTable.GetString(1522912036)].ReadValue();
    }

    public override void SetTransform(BrushBase value)
    {
        this.values[StringTable.GetString(1522912036)].WriteValue(value);
    }

    public override PageLink GetClip()
    {
        return (PageLink)this.values[StringTable.GetString(1522912066)].ReadValue();
    }

    public override void SetClip(PageLink value)
    {
        this.values[StringTable.GetString(1522912066)].WriteValue(value);
    }

    public override GarmenixPath GetParent()
    {
        return (GarmenixPath)this.values[StringTable.GetString(1522912089)].ReadValue();
    }

    public override void SetParent(GarmenixPath value)
    {
        this.values[StringTable.GetString(1522912089)].WriteValue(value);
    }

    public override AttributeList GetPen()
    {
        return (AttributeList)this.values[StringTable.GetString(1522912110)].ReadValue();
    }

    public override int NodeCount()
    {
        return this.nodes.Count;
    }

    public override GarmenixNode this[int index]
    {
        get
        {
            // The parent is set to this path on every read, so a node reports this path as its
            // parent once it has been fetched through here.
            GarmenixNode node = this.nodes[index];
            node.SetParent(this);
            return node;
        }

        set
        {
            GarmenixNode node = value;
            if (node == null)
            {
                throw new ArgumentNullException();
            }

            // The incoming node's parent is cleared before it is stored; the getter sets it again
            // on the next read.
            node.SetParent(null);
            this.nodes[index] = node;
        }
    }

    public override void InsertNode(int index, GarmenixNode node)
    {
        node.SetParent(null);
        this.nodes.Insert(index, node);
    }

    public override int AddNode(GarmenixNode node)
    {
        node.SetParent(null);
        this.nodes.Add(node);
        // Returns the index of the new node, so adding to an empty list returns 0.
        return this.NodeCount() - 1;
    }

    public override void RemoveNode(GarmenixNode node)
    {
        // Removal does not touch the removed node's parent link.
        this.nodes.Remove(node);
    }

    public override void ClearNodes()
    {
        this.nodes.Clear();
    }

    public void WriteRecord(string key, long offset, Type type)
    {
        // Binds the store under key to an offset and a type; a key outside the five throws
        // KeyNotFoundException.
        this.values[key].Bind(offset, type);
    }
}
