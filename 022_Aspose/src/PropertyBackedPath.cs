/*
 * Exposes a rendering path whose five properties are lazily read values, keyed by short names,
 * that all share one BinaryReader; its children live in a list the caller supplies. Each value
 * reports a position back through the serializer callback together with its key. Register later
 * sets the position and type for a key, after which the typed accessors read or replace the value.
 * Child methods set parent links only when a node is read through the indexer.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class PropertyBackedPath : Aspose.Rendering.GarmenixPath, ISchemaRegistry
{
    private readonly Dictionary<string, LazyBinaryValue> values;
    private readonly IList<Aspose.Rendering.GarmenixNode> children;

    public PropertyBackedPath(BinaryReader reader, IList<Aspose.Rendering.GarmenixNode> children, GarmenixNodeSerializer.PositionCallback callback)
    {
        values = new Dictionary<string, LazyBinaryValue>
        {
            {"nuo", new LazyBinaryValue(reader)},
            {"nus", new LazyBinaryValue(reader)},
            {"nuh", new LazyBinaryValue(reader)},
            {"jpv", new LazyBinaryValue(reader)},
            {"jpp", new LazyBinaryValue(reader)}
        };
        foreach (KeyValuePair<string, LazyBinaryValue> location in values)
        {
            ItemAction<long> action = null;
            LazyBinaryValue value = location.Value;
            if (action == null)
            {
                // The foreach variable is fresh for each iteration, so each lambda reports its own
                // key along with the position.
                action = position => callback(location.Key, position);
            }

            value.SetCallback(action);
        }

        // The list is kept by reference, so changes made here show in the caller's list, and the
        // reverse.
        this.children = children;
    }

    public override StrokeStyle FillBrush()
    {
        // The cast throws InvalidCastException if the stored value has another type.
        return (StrokeStyle) this.values["nuh"].GetValue();
    }

    public override void FillBrush(StrokeStyle value)
    {
        this.values["nuh"].SetValue(value);
    }

    public override BrushBase Transform()
    {
        return (BrushBase) this.values["jpv"].GetValue();
    }

    public override void Transform(BrushBase value)
    {
        this.values["jpv"].SetValue(value);
    }
    
    public override JumpLink ClipPath()
    {
        return (JumpLink) this.values["jpp"].GetValue();
    }

    
    public override void ClipPath(JumpLink value)
    {
        this.values["jpp"].SetValue(value);
    }

    
    public override Aspose.Rendering.GarmenixPath OutlinePath()
    {
        return (Aspose.Rendering.GarmenixPath) this.values["nus"].GetValue();
    }

    
    public override void SetOutlinePath(Aspose.Rendering.GarmenixPath value)
    {
        this.values["nus"].SetValue(value);
    }

   public override FillStyle Extents()
    {
        return (FillStyle) this.values["nuo"].GetValue();
    }

   /// <summary>
   ///     Gets the number of child nodes.
   /// </summary>
   public override int ChildCount()
    {
        return this.children.Count;
    }

   
    public override Aspose.Rendering.GarmenixNode this[int index]
    {
        get
        {
            var node = this.children[index];
            // The parent is set on each read rather than on insertion.
            node.SetParent(this);
            return node;
        }

        set
        {
            var node = value ?? throw new ArgumentNullException();
            // Null is rejected; an accepted node has its parent cleared until it is read back.
            node.SetParent(null);
            this.children[index] = node;
        }
    }
    

    public override void InsertChild(int index, Aspose.Rendering.GarmenixNode node)
    {
        node.SetParent((Aspose.Rendering.GarmenixNode) null);
        this.children.Insert(index, node);
    }
    
    public override int AppendChild(Aspose.Rendering.GarmenixNode node)
    {
        node.SetParent((Aspose.Rendering.GarmenixNode) null);
        this.children.Add(node);
        // Returns the index of the appended node, for example 3 when the list held 3 nodes before
        // the call.
        return ChildCount() - 1;
    }

    public override void RemoveChild(Aspose.Rendering.GarmenixNode node)
        => this.children.Remove(node);



    public override void Clear()
        => this.children.Clear();

    public void Register(string key, long position, Type type)
    {
        // An unknown key throws KeyNotFoundException; only the five keys set in the constructor
        // exist.
        this.values[key].Initialize(position, type);
    }
}
