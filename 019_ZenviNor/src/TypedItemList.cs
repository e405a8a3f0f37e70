/*
 * A shape group whose five properties are DeferredObject slots over a shared BinaryReader, keyed
 * by resource strings, and whose children live in a list supplied by the caller. Each slot reports
 * offset changes to the given handler under its own key. RegisterHandler later fills in a slot's
 * offset and type; getters read and cast the slot's object, and setters store a new one. Reading a
 * child sets its parent to this list, while inserting, adding or replacing a child clears its
 * parent.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A shape group whose properties are read lazily and whose children are kept in a list.
/// </summary>
internal sealed class TypedItemList : ShapeGroup, IElementCollection
{
    private readonly Dictionary<string, DeferredObject> properties;
    private readonly IList<NodeBase5> children;

    public TypedItemList(BinaryReader reader, IList<NodeBase5> children, ObjectSerializer6.OffsetSetHandler offsetSetHandler)
    {
        // Keys must be distinct, because a duplicate resource string would make this initializer
        // throw ArgumentException.
        properties = new Dictionary<string, DeferredObject>
        {
            { ResourceStrings2.GetString(-923341776), new DeferredObject(reader) },
            { ResourceStrings2.GetString(-923395526), new DeferredObject(reader) },
            { ResourceStrings2.GetString(-923564251), new DeferredObject(reader) },
            { ResourceStrings2.GetString(-923453373), new DeferredObject(reader) },
            { ResourceStrings2.GetString(-923689178), new DeferredObject(reader) }
        };

        foreach (KeyValuePair<string, DeferredObject> entry in properties)
        {
            string key = entry.Key;
            // Each handler forwards its own slot key together with the new offset.
            entry.Value.SetOffsetChangedHandler(new ValueHandler2<long>(offset => offsetSetHandler(key, offset)));
        }

        // The caller's list is kept by reference, so every change made here shows in it.
        this.children = children;
    }

    public override PenSettings GetPen()
    {
        // A stored object of another type makes the cast throw InvalidCastException.
        return (PenSettings)properties[ResourceStrings2.GetString(-923564251)].Read();
    }

    public override void SetPen(PenSettings value)
    {
        properties[ResourceStrings2.GetString(-923564251)].Store(value);
    }

    public override Brush3 GetPaint()
    {
        return (Brush3)properties[ResourceStrings2.GetString(-923453373)].Read();
    }

    public override void SetPaint(Brush3 value)
    {
        properties[ResourceStrings2.GetString(-923453373)].Store(value);
    }

    public override LinkTarget GetValue()
    {
        return (LinkTarget)properties[ResourceStrings2.GetString(-923689178)].Read();
    }

    public override void SetValue(LinkTarget value)
    {
        properties[ResourceStrings2.GetString(-923689178)].Store(value);
    }

    public override ShapeGroup GetNestedEntity()
    {
        return (ShapeGroup)properties[ResourceStrings2.GetString(-923395526)].Read();
    }

    public override void SetNestedEntity(ShapeGroup value)
    {
        properties[ResourceStrings2.GetString(-923395526)].Store(value);
    }

    public override KeyValueList GetExtendedData()
    {
        return (KeyValueList)properties[ResourceStrings2.GetString(-923341776)].Read();
    }

    public override int ChildCount()
    {
        return children.Count;
    }

    public override NodeBase5 this[int index]
    {
        get
        {
            NodeBase5 node = children[index];
            node.SetParent(this);
            return node;
        }
        set
        {
            if (value == null)
            {
                throw new ArgumentNullException();
            }

            value.SetParent(null);
            children[index] = value;
        }
    }

    public override void InsertChild(int index, NodeBase5 node)
    {
        node.SetParent(null);
        children.Insert(index, node);
    }

    public override int AddChild(NodeBase5 node)
    {
        node.SetParent(null);
        children.Add(node);
        // Returns the appended node's index, which is one less than the new count.
        return ChildCount() - 1;
    }

    public override void RemoveChild(NodeBase5 node)
    {
        // Removal leaves the node's parent as it was.
        children.Remove(node);
    }

    public override void ClearChildren()
    {
        children.Clear();
    }

    public void RegisterHandler(string key, long offset, Type type)
    {
        // The key must be one of the five slots; any other key throws KeyNotFoundException.
        properties[key].Initialize(offset, type);
    }
}
