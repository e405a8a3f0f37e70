/*
 * Holds a CAD group with three lists: indices of linked members, children and extra children.
 * LinkChildren walks the object's own integer values and looks each up in a caller's
 * index-to-object map. Where it finds a GroupMember, it records the index and has the member link
 * itself back to this group. Equality needs the base values equal and then all three lists equal
 * in order.
 */
using System;
using System.Collections.Generic;

[Label]
internal sealed class ObjectGroup : CadValueBase
{
    private List<int> childIndices;

    private List<CadValueBase> children;

    private List<CadValueBase> extraChildren;

    public ObjectGroup()
        : base()
    {
        this.childIndices = new List<int>();
        this.children = new List<CadValueBase>();
        this.extraChildren = new List<CadValueBase>();
    }

    public List<int> GetChildIndices()
    {
        return this.childIndices;
    }

    public void SetChildIndices(List<int> value)
    {
        // Keeps the given list itself, not a copy, so caller and group share it.
        this.childIndices = value;
    }

    public List<CadValueBase> GetChildren()
    {
        return this.children;
    }

    public void SetChildren(List<CadValueBase> value)
    {
        this.children = value;
    }

    public List<CadValueBase> GetExtraChildren()
    {
        return this.extraChildren;
    }

    public void SetExtraChildren(List<CadValueBase> value)
    {
        this.extraChildren = value;
    }

    public override string GetTypeKey()
    {
        return StringTable.GetString(1522664102);
    }

    /// <summary>
    /// Values absent from the map or mapping to another type, subclasses of GroupMember included
    /// since the type must match exactly, are skipped; a repeated value is added and linked again.
    /// </summary>
    public void LinkChildren(Dictionary<int, CadValueBase> objects)
    {
        foreach (int num in this.GetIntValues())
        {
            if (!objects.ContainsKey(num))
            {
                continue;
            }
            CadValueBase item = objects[num];
            if (item.GetType() != typeof(GroupMember))
            {
                continue;
            }
            this.GetChildIndices().Add(num);
            ((GroupMember)item).LinkToGroup(objects, this);
        }
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }
        ObjectGroup other = obj as ObjectGroup;
        if (other == null)
        {
            return false;
        }
        if (!CadValueBase.SequencesEqual<int>(this.childIndices, other.childIndices))
        {
            return false;
        }
        if (!CadValueBase.SequencesEqual<CadValueBase>(this.children, other.children))
        {
            return false;
        }
        return CadValueBase.SequencesEqual<CadValueBase>(this.extraChildren, other.extraChildren);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
