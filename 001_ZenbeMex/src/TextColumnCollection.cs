/// <summary>
/// Holds an ordered list of TextColumn objects and supports resizing, deep copying and value
/// equality. SetColumnCount appends default columns or removes them from the end to reach a count.
/// The explicit INode.Parent returns a copy whose list holds each column's fjds() result. Equals
/// compares the counts and then each pair's Width and SpaceAfter through MathUtil.adye; GetHashCode
/// combines each column's fjdt and fjdu.
/// </summary>
internal sealed class TextColumnCollection : INode
{
    private System.Collections.Generic.List<ZenbeMex.TextColumn> columns = new System.Collections.Generic.List<ZenbeMex.TextColumn>();

    public TextColumnCollection()
    {
    }

    internal void SetColumnCount(int count)
    {
        // Growing appends and shrinking removes the last columns, so existing columns keep their
        // positions; a count of 0 empties the list.
        while (GetCount() < count)
        {
            AddColumn(new ZenbeMex.TextColumn());
        }
        while (GetCount() > count)
        {
            RemoveColumnAt(GetCount() -1);
        }
    }

    internal void AddColumn(ZenbeMex.TextColumn column)
    {
        columns.Add(column);
    }

    internal void RemoveColumnAt(int index)
    {
        columns.RemoveAt(index);
    }
    [System.Diagnostics.DebuggerStepThrough]
    [ZenbeMex.XAttr.xyy]
    internal int GetCount()
    {
        return columns.Count;
    }

    internal ZenbeMex.TextColumn this[int index]
    {
        [ZenbeMex.XAttr.xyy]
        get
        {
            return columns[index];
        }
        set
        {
            columns[index] = value;
        }
    }

    internal bool HasCustomWidth()
    {
        foreach (ZenbeMex.TextColumn column in columns)
        {
            if (column.fjdv())
            {
                return true;
            }
        }
        return false;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsLeaf()
    {
        return false;
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    INode INode.Parent()
    {
        // MemberwiseClone alone would share the list with the original, so a new list is assigned
        // before the columns are copied into it.
        TextColumnCollection copy = (TextColumnCollection)MemberwiseClone();
        copy.columns = new System.Collections.Generic.List<ZenbeMex.TextColumn>();
        foreach (ZenbeMex.TextColumn column in columns)
        {
            ZenbeMex.TextColumn clone = column.fjds();
            copy.columns.Add(clone);
        }
        return copy;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if ((object)this == obj)
        {
            return true;
        }
        if (obj.GetType() != GetType())
        {
            return false;
        }
        TextColumnCollection other = (TextColumnCollection)obj;
        if (GetCount() != other.GetCount())
        {
            return false;
        }
        for (int i = 0; i < GetCount(); i++)
        {
            // Columns are matched by position, so the same columns in a different order compare
            // unequal.
            if (!MathUtil.adye((double)this[i].Width, (double)other[i].Width) || !MathUtil.adye((double)this[i].SpaceAfter, (double)other[i].SpaceAfter))
            {
                return false;
            }
        }
        return true;
    }

    public override int GetHashCode()
    {
        int hash = 0;
        for (int i = 0; i < GetCount(); i++)
        {
            // Addition binds tighter than XOR, so each step is (hash + fjdt*397) ^ fjdu. Example:
            // columns giving (1,2) then (3,4) yield 399, then (399 + 1191) ^ 4 = 1586; an empty
            // collection hashes to 0.
            hash = hash + this[i].fjdt() * 397 ^ this[i].fjdu();
        }
        return hash;
    }
}
