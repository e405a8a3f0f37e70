/// <summary>
/// Adapts IDataTable objects to the Converter4 members. Each object-typed member casts its argument
/// to IDataTable and forwards the call to one table method. Wrapping goes through ChainLink, and
/// sequence creation goes through ReferenceEntry. Most members answer a null argument with null, -1
/// or 0, or do nothing.
/// </summary>
internal class DefaultResourceSource : Converter4
{
    public override object ToNativeValue(object a)
    {
        if (a == null)
        {
            return null;
        }

        return ((IDataTable)a).Transpose();
    }

    public override object WrapValue(IIdentityProperties a)
    {
        return new ChainLink(a);
    }

    public override IIdentityProperties CreateSequence(int dxfTypeCode, string value)
    {
        return new ReferenceEntry(dxfTypeCode, value);
    }

    public override IIdentityProperties CreateSequence(IIdentityProperties a)
    {
        return new ReferenceEntry(a);
    }

    /// <summary>
    /// A missing bound counts as index 0, and the start index reaches RemoveAt before the end index
    /// reaches Resize. Example: a start at index 3 and no end give RemoveAt(3), then Resize(0).
    /// </summary>
    public override void SetRange(object entity, IIdentityProperties start, IIdentityProperties end)
    {
        if (entity == null)
        {
            return;
        }

        int startIndex = 0;
        int endIndex = 0;

        if (start != null)
        {
            startIndex = start.GetIndex();
        }

        if (end != null)
        {
            endIndex = end.GetIndex();
        }

        (entity as IDataTable).RemoveAt(startIndex);
        (entity as IDataTable).Resize(endIndex);
    }

    public override int GetFirstIndex(object a)
    {
        if (a == null)
        {
            // -1 marks a missing table, so it stays distinct from a real index 0.
            return -1;
        }

        return ((IDataTable)a).GetIndex();
    }

    public override int GetSecondIndex(object a)
    {
        if (a == null)
        {
            return -1;
        }

        return ((IDataTable)a).GetEndIndex();
    }

    public override string GetLabel(object a)
    {
        if (a == null)
        {
            return null;
        }

        return ((IDataTable)a).GetLabel();
    }

    /// <summary>
    /// Reports the table's depth; the table's own GetCount value is what GetFlags returns.
    /// </summary>
    public override int GetCount(object a)
    {
        if (a == null)
        {
            return 0;
        }

        return ((IDataTable)a).GetDepth();
    }

    /// <summary>
    /// Only ChainLink instances, as made by WrapValue, give back their inner properties; any other
    /// object, including null, gives null.
    /// </summary>
    public override IIdentityProperties UnwrapValue(object a)
    {
        ChainLink link = a as ChainLink;
        if (link != null)
        {
            return link.GetInner();
        }

        return null;
    }

    public override object GetItemAt(object a, int index)
    {
        if (a == null)
        {
            return null;
        }

        return ((IDataTable)a).GetRow(index);
    }

    public override int GetFlags(object a)
    {
        if (a == null)
        {
            return 0;
        }

        return ((IDataTable)a).GetCount();
    }

    public override object CloneNative(object a)
    {
        return ((IDataTable)a).Clone();
    }

    public override void AddChild(object parent, object child)
    {
        ((IDataTable)parent).AddChild((IDataTable)child);
    }

    public override int GetCapacity(object a)
    {
        return ((IDataTable)a).GetCapacity();
    }

    /// <summary>
    /// This setter writes the table's capacity, so it pairs with GetCapacity rather than with
    /// GetCount.
    /// </summary>
    public override void SetDepth(object a, int value)
    {
        ((IDataTable)a).SetCapacity(value);
    }

    public override void SetItem(object a, int row, int column, object value)
    {
        if (a == null)
        {
            return;
        }

        ((IDataTable)a).SetValue(row, column, value);
    }
}
