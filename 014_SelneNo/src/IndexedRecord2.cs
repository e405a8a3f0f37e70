/*
 * Stores one indexed region record: an id, four integers exposed through the IRegion accessors, a
 * column and row, and a name that can be derived lazily from an IGridIndex source. The IRegion
 * getters do not read fields of matching names: GetX returns level, GetY returns parentIndex,
 * GetWidth returns depth and GetHeight returns groupIndex. The constructors, the copy constructor
 * and ToString all rely on that mapping. GetName caches a computed name, which later calls and
 * ToString reuse.
 */
using System;
using System.Text;

internal class IndexedRecord2 : IRegion
{
    #region Constructors

    public IndexedRecord2(int id)
    {
        number = id;
    }

    /// <summary>
    /// imageIndex goes to depth, which GetWidth reads. The page width and height go to column and
    /// row, which GetName passes to source.GetRange.
    /// </summary>
    public IndexedRecord2(IGridIndex info, int id, int imageIndex, int imagePageWidth, int imagePageHeight)
    {
        source = info;
        number = id;
        depth = imageIndex;
        column = imagePageWidth;
        row = imagePageHeight;
    }

    public IndexedRecord2(int id, string fileName)
    {
        number = id;
        depth = 0;
        name = fileName;
    }

    /// <summary>
    /// Copies through the IRegion accessors, so this call may make original compute and cache its
    /// own name. Column and row are copied only when original is an IndexedRecord2; otherwise they
    /// stay 0.
    /// </summary>
    public IndexedRecord2(IRegion original)
    {
        name = original.GetName();
        number = original.GetTag();
        level = original.GetX();
        groupIndex = original.GetHeight();
        parentIndex = original.GetY();
        depth = original.GetWidth();
        var o = original as IndexedRecord2;
        if (o != null)
        {
            column = o.column;
            row = o.row;
        }
    }

    #endregion

    #region Fields

    protected internal int number;

    protected internal int level;

    /// <summary>
    /// parentIndex and groupIndex start at -1, and only the copy constructor sets them, so the
    /// other three constructors leave them at -1.
    /// </summary>
    protected internal int parentIndex = -1;

    protected internal int depth;

    /// <summary>
    /// Excluded from serialization by the attribute. GetName needs it only while name is still
    /// null.
    /// </summary>
    [NonSerialized] protected internal IGridIndex source;

    protected internal string name;

    protected internal int groupIndex = -1;

    protected internal int column;

    protected internal int row;

    #endregion

    #region Methods

    public virtual int GetTag()
    {
        return number;
    }

    public virtual void SetTag(int value)
    {
        number = value;
    }

    public virtual int GetX()
    {
        return level;
    }

    public virtual void SetX(int value)
    {
        level = value;
    }

    public virtual int GetY()
    {
        return parentIndex;
    }

    public virtual void SetY(int value)
    {
        parentIndex = value;
    }

    public virtual int GetWidth()
    {
        return depth;
    }

    public virtual void SetWidth(int value)
    {
        depth = value;
    }

    public virtual int Column()
    {
        return column;
    }

    public virtual void SetColumn(int value)
    {
        column = value;
    }

    public virtual int Row()
    {
        return row;
    }

    public virtual void SetRow(int value)
    {
        row = value;
    }

    public virtual int GetHeight()
    {
        return groupIndex;
    }

    public virtual void SetHeight(int value)
    {
        groupIndex = value;
    }

    public virtual IGridIndex GetSource()
    {
        return source;
    }

    public virtual void SetSource(IGridIndex value)
    {
        source = value;
    }

    /// <summary>
    /// Returns the stored name if there is one. Otherwise, when a source is set, it computes the
    /// name from column and row and caches it, so a later SetColumn or SetRow does not change it.
    /// Returns null when both name and source are missing.
    /// </summary>
    public virtual string GetName()
    {
        if (name != null)
            return name;
        if (source == null)
            return null;

        name = source.GetRange(column, row);
        return name;
    }

    public virtual void SetName(string value)
    {
        name = value;
    }

    /// <summary>
    /// The depth part is added only when depth is above 0. The name gets three substring
    /// replacements, or a fixed string from StringTable takes its place when GetName returns null.
    /// </summary>
    public override string ToString()
    {
        string partTopCode = string.Empty;
        if (depth > 0)
            partTopCode = StringTable.GetString(1522929975) + depth;
        string filename = GetName();
        if (filename != null)
        {
            filename = filename.Replace(StringTable.GetString(1522931367), StringTable.GetString(1522931375));
            filename = filename.Replace(StringTable.GetString(1522931345), StringTable.GetString(1522931353));
            filename = filename.Replace(StringTable.GetString(1522931331), StringTable.GetString(1522931339));
        }
        else
            filename = StringTable.GetString(1522929959);

        StringBuilder result = new StringBuilder();
        result.Append(StringTable.GetString(1522929943));
        result.Append(GetHeight());
        result.Append(StringTable.GetString(1522929999));
        result.Append(column);
        result.Append(StringTable.GetString(1522931419));
        result.Append(row);
        result.Append(StringTable.GetString(1522929883));
        result.Append(filename);
        result.Append(StringTable.GetString(1522929921));
        result.Append(number);
        result.Append(StringTable.GetString(1522931391));

        result.Append(partTopCode);
        result.Append(StringTable.GetString(1522929999));
        result.Append(level);
        result.Append(StringTable.GetString(1522931419));
        result.Append(GetY());
        result.Append(StringTable.GetString(1522929931));

        return result.ToString();
    }

    #endregion
}
