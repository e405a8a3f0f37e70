/*
 * Keeps an ordered list of child nodes plus named deferred sections, and exposes both through the
 * collection overrides. A child's parent is cleared when it is stored and set to this list each
 * time it is read by index.
 */
using System;

internal sealed class SceneNodeList : ToleranceValue, IElementCollection
{
    /// <summary>
    /// Sections are looked up with the indexer, so an unknown key throws KeyNotFoundException in
    /// both GetExtendedData and SetSectionValue.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, DeferredObject> sections;
    private readonly System.Collections.Generic.IList<NodeBase5> children;

    public override KeyValueList GetExtendedData() 
    {
        // The section's Read result is cast to KeyValueList, so a value of another type throws
        // InvalidCastException.
        return (KeyValueList)this.sections[ResourceStrings2.GetString(-923341776)].Read();
    }
    public override int ChildCount() 
    {
        return this.children.Count;
    }
    public override NodeBase5 this[int index] 
    {
        get 
        {
            NodeBase5 element = this.children[index];
            element.SetParent(this);
            return element;
        }
        set 
        {
            NodeBase5 element = value;
            if (element == null)
            {
                throw new ArgumentNullException();
            }
            element.SetParent(null);
            this.children[index] = element;
        }
    }
    public override void InsertChild(int index, NodeBase5 child)
    {
        child.SetParent(null);
        this.children.Insert(index, child);
    }
    public override int AddChild(NodeBase5 child)
    {
        child.SetParent(null);
        this.children.Add(child);
        // The new child goes last, so its index is the count minus one; adding to a list of 3
        // children returns 3.
        return this.ChildCount() - 1;
    }
    public override void RemoveChild(NodeBase5 child)
    {
        // Removal leaves the child's parent as it was.
        this.children.Remove(child);
    }
    public override void ClearChildren()
    {
        this.children.Clear();
    }
    public void SetSectionValue(string key, long offset, System.Type type)
    {
        this.sections[key].Initialize(offset, type);
    }
    private sealed class HandlerDispatch
    {
        public System.Collections.Generic.KeyValuePair<string, DeferredObject> entry;
        public SceneNodeList.HandlerHolder holder;
        /// <summary>
        /// Passes the entry's key and the given offset to the handler stored in the holder, which
        /// several dispatchers can reference.
        /// </summary>
        internal void Invoke(long offset)
        {
            this.holder.handler(this.entry.Key, offset);
        }
    }
    private sealed class HandlerHolder
    {
        public ObjectSerializer6.OffsetSetHandler handler;
    }
}
