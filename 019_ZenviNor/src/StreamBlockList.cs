/*
 * A node whose three data sections are read lazily from a shared BinaryReader through
 * DeferredObject slots keyed by name, while its children live in a list the caller supplies.
 * SetValue(key, offset, type) tells a slot where its data sits and what type it holds. Each slot
 * reports offset changes back through the handler given to the constructor, tagged with the slot's
 * key. The getters read a slot's object and cast it to the expected type, and the setters store a
 * replacement in the slot.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class StreamBlockList : VisitableNode2, IElementCollection
{
    private readonly Dictionary<string, DeferredObject> blocks;
    private readonly IList<NodeBase5> children;
    public StreamBlockList(BinaryReader reader, IList<NodeBase5> children, ObjectSerializer6.OffsetSetHandler offsetSetHandler)
    {
        blocks = new Dictionary<string, DeferredObject>
        {
            {
                "VectorEntities",
                new DeferredObject(reader)
            },
            {
                "MatrixEntities",
                new DeferredObject(reader)
            },
            {
                "InnerMatrixEntities",
                new DeferredObject(reader)
            }
        };
        foreach (var keyValuePair in blocks)
        {
            // Copies the pair into a loop-local variable so each delegate reports the key of its
            // own slot.
            var entry = keyValuePair;
            entry.Value.SetOffsetChangedHandler(new ValueHandler2<long>(delegate (long offset)
            {
                offsetSetHandler(entry.Key, offset);
            }));
        }

        this.children = children;
    }

    /// <summary>
    /// VectorEntities holds the extended data, MatrixEntities the nested entity and
    /// InnerMatrixEntities the link value.
    /// </summary>
    public override KeyValueList GetExtendedData() {
        return (KeyValueList)this.blocks["VectorEntities"].Read();
    }

    public override LinkTarget GetValue() {
        return (LinkTarget)this.blocks["InnerMatrixEntities"].Read();
    }

    public override void SetValue(LinkTarget value) {
        this.blocks["InnerMatrixEntities"].Store(value);
    }

    public override ShapeGroup GetNestedEntity() {
        return (ShapeGroup)this.blocks["MatrixEntities"].Read();
    }

    public override void SetNestedEntity(ShapeGroup value) {
        this.blocks["MatrixEntities"].Store(value);
    }

    public override NodeBase5 this[int index]
    {
        get
        {
            NodeBase5 item = this.children[index];

            // Reading a child sets this list as its parent, while replacing, inserting or adding a
            // child clears its parent.
            item.SetParent(this);
            return item;
        }
        set
        {
            if (value == null)
            {
                // A null replacement is rejected before the list is changed.
                throw new System.ArgumentNullException();
            }
            value.SetParent(null);
            this.children[index] = value;
        }
    }

    public override int ChildCount() {
        return this.children.Count;
    }

    public override void InsertChild(int index, NodeBase5 child) {
        child.SetParent(null);
        this.children.Insert(index, child);
    }

    public override int AddChild(NodeBase5 child) {
        child.SetParent(null);
        this.children.Add(child);
        // Returns the index of the new child, which is the last position.
        return ChildCount() - 1;
    }

    public override void RemoveChild(NodeBase5 child) {
        this.children.Remove(child);
    }

    public override void ClearChildren() {
        this.children.Clear();
    }

    public void SetValue(string key, long offset, System.Type type)
    {
        // An unknown key throws KeyNotFoundException from the dictionary.
        this.blocks[key].Initialize(offset, type);
    }
}
