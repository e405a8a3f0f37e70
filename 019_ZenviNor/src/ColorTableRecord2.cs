/*
 * Extends a RecordWithTarget with a color table, a count, an entry array and raw bytes, and
 * compares records by the values of all of them.
 */
using System;

internal sealed class ColorTableRecord2 : RecordWithTarget
{
    private GridBox colorTable;

    private uint count;

    private CompositeKey6[] entries;

    private byte[] data;

    /// <summary>
    /// The kind and target are copied from the source again after the base constructor, so the new
    /// record carries the same identity.
    /// </summary>
    internal ColorTableRecord2(RecordWithTarget source)
        : base(source)
    {
        SetYcbKind(source.GetYcbKind());
        SetIlqTarget(source.GetIlqTarget());
    }

    internal GridBox GetColorTable()
    {
        GridBox result = this.colorTable;
        return result;
    }

    internal void SetColorTable(GridBox value)
    {
        this.colorTable = value;
    }

    internal uint GetCount()
    {
        uint result = this.count;
        return result;
    }

    internal void SetCount(uint value)
    {
        this.count = value;
    }

    internal CompositeKey6[] GetEntries()
    {
        CompositeKey6[] result = this.entries;
        return result;
    }

    internal void SetEntries(CompositeKey6[] value)
    {
        this.entries = value;
    }

    internal byte[] GetData()
    {
        byte[] result = this.data;
        return result;
    }

    internal void SetData(byte[] value)
    {
        this.data = value;
    }

    protected bool IsEqualTo(ColorTableRecord2 other)
    {
        // Base fields are checked first. The table is compared with object.Equals, so two null
        // tables match, and the arrays are compared element by element.
        if (base.IsEqualTo(other)
            && object.Equals(this.colorTable, other.colorTable) && count == other.count && TextLayout2.ArraysEqual<CompositeKey6>(entries, other.entries)
            && TextLayout2.ArraysEqual<byte>(data, other.data)) return true;

        return false;
    }

    public override bool Equals(object obj)
    {
        object other = obj;
        if (other == null) return false;

        if ((object)this == obj) return true;

        // Requires the exact same runtime type, so an instance of another RecordWithTarget type is
        // never equal to this one.
        if (obj.GetType() != this.GetType()) return false;

        return IsEqualTo((ColorTableRecord2)obj);
    }

    /// <summary>
    /// Arrays enter the hash by their elements, so records that compare equal hash the same even
    /// when their arrays are separate instances.
    /// </summary>
    public override int GetHashCode()
    {
        // A null table contributes 0, and the count enters through its int cast.
        return (((base.GetHashCode() * 397 ^ (this.colorTable != null ? this.colorTable.GetHashCode() : 0)) * 397 ^ (int)count) * 397 ^ ArrayHelper.GetArrayHashCode(entries)) * 397 ^ ArrayHelper.GetArrayHashCode(data);
    }
}
