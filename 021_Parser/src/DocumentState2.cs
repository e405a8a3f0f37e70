/*
 * Keeps a document's layout counts, version numbers, compression and encryption flags and six
 * short-integer tables as plain read-write properties, with TableSize settable only inside the
 * class. The constructor sets the three version numbers to 1 and TableSize to 512. It allocates
 * only the senary table (512 entries) and the secondary table (249 entries), leaving the other
 * four null. DeepCopy, also reached through ICloneable.Clone, builds a fresh instance and copies
 * each settable property across, duplicating each table element by element so the copy shares no
 * array with the source.
 */
using System;

/// <summary>
/// Holds state values of a document.
/// </summary>
internal sealed class DocumentState2 : ICloneable
{
    private BlockType _metadata;
    private int _columnCount;
    private int _rowCount;
    private int _pageCount;
    private bool _isCompressed;
    private bool _isEncrypted;
    private int _sectionCount;
    private int _majorVersion;
    private int _minorVersion;
    private int _revision;
    private int _tableSize;
    private int _flags;
    /// <summary>
    /// Tables stay null until assigned, except the two the constructor allocates; DeepCopy turns a
    /// null table into an empty array.
    /// </summary>
    private short[] _primaryTable;
    private short[] _secondaryTable;
    private short[] _tertiaryTable;
    private short[] _quaternaryTable;
    private short[] _quinaryTable;
    private short[] _senaryTable;

    public DocumentState2()
    {
        MajorVersion = 1;
        MinorVersion = 1;
        Revision = 1;
        // Set before SenaryTable is allocated because that array's length is read from it.
        TableSize = 512;
        IsCompressed = false;
        IsEncrypted = false;
        Flags = 0;
        SenaryTable = new short[TableSize];
        SecondaryTable = new short[249];
    }

    public BlockType Metadata
    {
        get { return _metadata; }
        set { _metadata = value; }
    }

    public int ColumnCount
    {
        get { return _columnCount; }
        set { _columnCount = value; }
    }

    public int RowCount
    {
        get { return _rowCount; }
        set { _rowCount = value; }
    }

    public int PageCount
    {
        get { return _pageCount; }
        set { _pageCount = value; }
    }

    public bool IsCompressed
    {
        get { return _isCompressed; }
        set { _isCompressed = value; }
    }

    public bool IsEncrypted
    {
        get { return _isEncrypted; }
        set { _isEncrypted = value; }
    }

    public int SectionCount
    {
        get { return _sectionCount; }
        set { _sectionCount = value; }
    }

    public int MajorVersion
    {
        get { return _majorVersion; }
        set { _majorVersion = value; }
    }

    public int MinorVersion
    {
        get { return _minorVersion; }
        set { _minorVersion = value; }
    }

    public int Revision
    {
        get { return _revision; }
        set { _revision = value; }
    }

    public int TableSize
    {
        get { return _tableSize; }
        private set { _tableSize = value; }
    }

    public int Flags
    {
        get { return _flags; }
        set { _flags = value; }
    }

    public short[] PrimaryTable
    {
        get { return _primaryTable; }
        set { _primaryTable = value; }
    }

    public short[] SecondaryTable
    {
        get { return _secondaryTable; }
        set { _secondaryTable = value; }
    }

    public short[] TertiaryTable
    {
        get { return _tertiaryTable; }
        set { _tertiaryTable = value; }
    }

    public short[] QuaternaryTable
    {
        get { return _quaternaryTable; }
        set { _quaternaryTable = value; }
    }

    public short[] QuinaryTable
    {
        get { return _quinaryTable; }
        set { _quinaryTable = value; }
    }

    public short[] SenaryTable
    {
        get { return _senaryTable; }
        set { _senaryTable = value; }
    }

    #region Clone

    public DocumentState2 DeepCopy()
    {
        // The new instance runs the constructor, so its freshly allocated tables are overwritten
        // below. TableSize has a private setter and is not assigned here, so the copy keeps the
        // constructor's 512.
        DocumentState2 p = new DocumentState2();
        p.Metadata = Metadata;
        p.ColumnCount = ColumnCount;
        p.RowCount = RowCount;
        p.PageCount = PageCount;
        p.IsCompressed = IsCompressed;
        p.IsEncrypted = IsEncrypted;
        p.SectionCount = SectionCount;
        p.MajorVersion = MajorVersion;
        p.MinorVersion = MinorVersion;
        p.Revision = Revision;
        p.Flags = Flags;
        // CopyArray returns an empty array for null, so a table that was null in the source is
        // non-null with length 0 in the copy.
        p.PrimaryTable = CopyArray(PrimaryTable);
        p.SecondaryTable = CopyArray(SecondaryTable);
        p.TertiaryTable = CopyArray(TertiaryTable);
        p.QuaternaryTable = CopyArray(QuaternaryTable);
        p.QuinaryTable = CopyArray(QuinaryTable);
        p.SenaryTable = CopyArray(SenaryTable);
        return p;
    }

    /// <summary>
    /// Explicit implementation, so Clone is reachable only through an ICloneable reference and
    /// returns object; callers holding the class type use DeepCopy for a typed result.
    /// </summary>
    object ICloneable.Clone()
    {
        return DeepCopy();
    }

    private static short[] CopyArray(short[] a)
    {
        // Null and empty inputs both map to a new zero-length array; any other input gets an
        // element-by-element copy of the same length.
        if (a == null || a.Length == 0)
            return new short[0];
        short[] r = new short[a.Length];
        for (int i = 0; i < a.Length; i++)
            r[i] = a[i];
        return r;
    }

    #endregion
}
