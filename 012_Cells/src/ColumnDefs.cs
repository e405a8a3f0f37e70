using System.Collections;

/// <summary>
/// Object model equivelent of a ListObject\CollectionBase class, specific to a collection of column definitions.
/// </summary>
sealed class ColumnDefs : CollectionBase
{
    public void AddItem(ColumnDef v)
    {
        InnerList.Add((object)v);
    }

    /// <summary>
    /// Gets the column definition at the specified index.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public ColumnDef this[int i]
    {
        get
        {
            return (ColumnDef)InnerList[i];
        }
    }

    /// <summary>
    /// Creates a boolean item and adds it to the list.
    /// </summary>
    public ColumnDef AddBoolean(bool value)
    {
        BooleanLiteral t = new BooleanLiteral(value);
        InnerList.Add(t);
        return t;
    }

    /// <summary>
    /// Creates a numeric item and adds it to the list.
    /// </summary>
    public ColumnDef AddDouble(double value)
    {
        NumericValue2 t = new NumericValue2(value);
        InnerList.Add(t);
        return t;
    }

    /// <summary>
    /// Creates a numeric item and adds it to the list.
    /// </summary>
    public ColumnDef AddInt16(short value)
    {
        ShortLiteral t = new ShortLiteral(value);
        InnerList.Add(t);
        return t;
    }

    /// <summary>
    /// Creates a date item and adds it to the list.
    /// </summary>
    public ColumnDef AddDate(System.DateTime value)
    {
        DateItem t = new DateItem(value);
        this.InnerList.Add(t);
        return t;
    }

    /// <summary>
    /// Creates a string item and adds it to the list.
    /// </summary>
    public ColumnDef AddString(string value)
    {
        StringItem t = new StringItem(value);
        InnerList.Add(t);
        return t;
    }

    /// <summary>
    /// Creates a byte item and adds it to the list.
    /// </summary>
    public ColumnDef AddByte(byte value)
    {
        ByteItem t = new ByteItem(value);
        InnerList.Add(t);
        return t;
    }

    /// <summary>
    /// Creates an empty item and adds it to the list.
    /// </summary>
    public ColumnDef AddEmpty()
    {
        ColumnDef t = new EmptyItem();
        InnerList.Add(t);
        return t;
    }

    /// <summary>
    /// A null argument is ignored. The items are shared with cols, not copied.
    /// </summary>
    internal void AddRange(ColumnDefs cols)
    {
        if (cols == null)
            return;
        InnerList.AddRange(cols.InnerList);
    }

    /// <summary>
    /// Imports the specified collection.
    /// </summary>
    public void CopyFrom(ColumnDefs tCol, CopyContext desSheet)
    {
        // Each source item is rebuilt by kind, then t.CopyFrom copies its remaining state. Dates
        // become strings through DisplayText, errors are stored as bytes from akkf, and unknown
        // kinds become empty items. tCol must not be this collection, since adding to a list
        // during its own enumeration throws.
        ColumnDef t = null;
        foreach (ColumnDef pd in tCol)
        {
            switch (pd.Kind())
            {
                case ValueKind6.Empty: t = AddEmpty(); break;
                case ValueKind6.Error: t = AddByte(pd.akkf()); break;
                case ValueKind6.Number: t = AddDouble(pd.Number()); break;
                case ValueKind6.String: t = AddString(pd.DisplayText()); break;
                case ValueKind6.Date: t = AddString(pd.DisplayText()); break;
                case ValueKind6.Boolean: t = AddBoolean(pd.GetBooleanValue()); break;
                default: t = AddEmpty(); break;
            }
            t.CopyFrom(pd);
        }
    }
}
