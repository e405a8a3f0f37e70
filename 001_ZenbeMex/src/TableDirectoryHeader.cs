/*
 * Holds the five fields of a binary table directory header: Read fills them from a BinaryInput in
 * a fixed order, and Write emits the version and table count, then recomputes the other three
 * fields from the count instead of writing the stored values.
 */
using System;

internal sealed class TableDirectoryHeader
{
    private int emzd;

    private ushort emze;

    private ushort emzf;

    private ushort emzg;

    private ushort emzh;

    public TableDirectoryHeader()
    {
    }

    public static TableDirectoryHeader Read(BinaryInput d)
    {
        // Fields are read in the same order Write emits them: version, table count, then search
        // range, entry selector and range shift.
        TableDirectoryHeader header = new TableDirectoryHeader();
        header.Version(d.emrc());
        header.TableCount(d.emrf());
        header.SearchRange(d.emrf());
        header.EntrySelector(d.emrf());
        header.RangeShift(d.emrf());
        return header;
    }

    public void Write(ByteWriter d)
    {
        d.aonn(this.Version());
        d.aonp(TableCount());
        // For 10 tables, num is floor(log2 10) = 3, value is 2^3 * 16 = 128, and value2 is 10 * 16
        // - 128 = 32; these are written as search range, entry selector and range shift, in that
        // order.
        int num = (int)Math.Floor(Math.Log((double)TableCount(), 2.0));
        int value = (int)Math.Pow(2.0, (double)num) * 16;
        int value2 = TableCount() * 16 - value;
        d.aonp(value);
        d.aonp(num);
        d.aonp(value2);
    }

    public int Version()
    {
        return emzd;
    }

    public void Version(int d)
    {
        emzd = d;
    }

    public ushort TableCount()
    {
        return emze;
    }

    public void TableCount(ushort d)
    {
        emze = d;
    }

    public bool IsValid()
    {
        // Only two version values are accepted, and a header with zero tables is invalid either
        // way.
        if (this.Version() == 65536 || this.Version() == 1330926671)
        {
            return TableCount() > 0;
        }

        return false;
    }

    internal ushort SearchRange()
    {
        return emzf;
    }

    /// <summary>
    /// The three search setters are private, so only Read can set these fields.
    /// </summary>
    private void SearchRange(ushort d)
    {
        emzf = d;
    }

    internal ushort EntrySelector()
    {
        return emzg;
    }

    private void EntrySelector(ushort d)
    {
        emzg = d;
    }

    internal ushort RangeShift()
    {
        return emzh;
    }

    private void RangeShift(ushort d)
    {
        emzh = d;
    }
}
