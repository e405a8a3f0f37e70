/*
 * Holds three kinds of captured data. CompositeWrapper keeps a required key and an optional second
 * element: its factories turn an object or source into a one- or two-item list, the private
 * constructor unpacks that list, and GetDataHandle writes the same shape back out. PointPathShape
 * caches points fetched from aghx() when RebuildPath runs and turns them into a path figure.
 * FieldDescriptor copies its values out of a FieldTC once, at construction.
 */
using System;
using System.Drawing;
using System.Text;
using ZenbeMex.Fields;

/// <summary>
/// Pairs an item key with optional parameters read from a sequence of one or two elements.
/// </summary>
internal sealed class CompositeWrapper : DocumentHandleBase
{
    private readonly ItemKey2 key;
    private readonly DocumentHandleBase parameters;

    /// <summary>
    /// Any other list size throws ArgumentException. Item 0 goes through ItemKey2.FromObject, item
    /// 1 is kept as is, and parameters stays null when there is only one item.
    /// </summary>
    private CompositeWrapper(ValueList2 sequence)
    {
        int length = sequence.Count;
        if (length < 1 || length > 2)
        {
            throw new ArgumentException("Bad sequence size: " + length, "seq");
        }
        key = ItemKey2.FromObject(sequence[0]);
        if (length > 1)
        {
            parameters = sequence[1];
        }
    }

    public CompositeWrapper(ItemKey2 key)
        : this(key, null)
    {
    }

    public CompositeWrapper(ItemKey2 key, DocumentHandleBase parameters)
    {
        // A null key is rejected, so wrappers built through this constructor always have a key.
        this.key = key ?? throw new ArgumentNullException("fromDouble");
        this.parameters = parameters;
    }

    /// <summary>
    /// Null maps to null, and an existing CompositeWrapper comes back as the same instance. Any
    /// other object is turned into a list by ValueList2.brye and must hold one or two items.
    /// </summary>
    public static CompositeWrapper CreateFromObject(object source)
    {
        if (source == null)
        {
            return null;
        }
        CompositeWrapper wrapper = source as CompositeWrapper;
        if (wrapper != null)
        {
            return wrapper;
        }
        return new CompositeWrapper(ValueList2.brye(source));
    }

    public static CompositeWrapper CreateFromSource(ValueSource2 source, bool isExplicit)
    {
        return new CompositeWrapper(ValueList2.brye(source, isExplicit));
    }

    public static CompositeWrapper CreateFromSourceLoose(ValueSource2 source, bool isExplicit)
    {
        return new CompositeWrapper(ValueList2.bryf(source, isExplicit));
    }

    public ItemKey2 GetSource()
    {
        return key;
    }

    public DocumentHandleBase GetFallback()
    {
        return parameters;
    }

    /// <summary>
    /// Writes one item when parameters is null and two otherwise, which are the shapes the private
    /// constructor accepts.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        if (parameters != null)
        {
            return new ItemList2((DocumentHandleBase)key, parameters);
        }
        return new ItemList2((DocumentHandleBase)key);
    }
}

/// <summary>
/// Path built from a set of points, optionally treated as a filled area.
/// </summary>
internal sealed class PointPathShape : PointPathBase
{
    private readonly bool line;
    private PointF[] dash;
    private readonly bool fill;

    public PointPathShape(bool line, bool fill)
    {
        this.fill = fill;
        this.line = line;
    }

    protected override void RebuildPath()
    {
        // clyh() runs before the points are read. The line flag then picks clym() over clyl() as
        // the point source.
        aghx().clyh();
        SetPoints(line ? aghx().clym() : aghx().clyl());
    }

    protected override PathFigure BuildPath(PointF origin)
    {
        // For a filled shape, Prepend puts the origin in front of the points so the figure starts
        // there. Unfilled shapes use the points alone.
        return PathFigure.eqjr(HasArea ? PointPathBase.Prepend(GetPoints(), origin) : GetPoints(), false, false);
    }

    public override bool HasArea
    {
        get
        {
            return fill;
        }
    }

    public PointF[] GetPoints()
    {
        return dash;
    }

    private void SetPoints(PointF[] value)
    {
        dash = value;
    }

    public override bool IsClosed
    {
        get
        {
            // True only for an empty point array. Only SetPoints assigns the array, so before the
            // first RebuildPath it is null and this throws NullReferenceException.
            return GetPoints().Length == 0;
        }
    }
}

/// <summary>
/// Values taken from a TC field.
/// </summary>
internal sealed class FieldDescriptor
{
    private readonly NodeRange fieldType;
    private readonly string typeIdentifier;
    private readonly int startOffset;
    private readonly bool omitPageNumber;
    private readonly string switches;

    internal FieldDescriptor(FieldTC fieldTc)
    {
        fieldType = fieldTc.ffrr();
        typeIdentifier = fieldTc.TypeIdentifier;
        startOffset = ((IParagraphCursor)fieldTc).ebfs();
        omitPageNumber = fieldTc.OmitPageNumber;
        // Joins every item of ffdi().bmbk() after the first, each preceded by a space: items [T,
        // a, b] give " a b". With one item or none, switches stays null.
        if (fieldTc.ffdi().bmbk().Count > 1)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 1; i < fieldTc.ffdi().bmbk().Count; i++)
            {
                builder.Append(' ');
                builder.Append(fieldTc.ffdi().bmbb(i));
            }
            switches = builder.ToString();
            return;
        }
        switches = null;
    }

    internal NodeRange GetFieldType()
    {
        return fieldType;
    }

    internal string GetTypeIdentifier()
    {
        return typeIdentifier;
    }

    internal int GetStartOffset()
    {
        return startOffset;
    }

    internal bool GetOmitPageNumber()
    {
        return omitPageNumber;
    }

    internal string GetSwitches()
    {
        return switches;
    }
}
