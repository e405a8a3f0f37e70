/*
 * Models a HATCH entity for DXF output. The constructor creates one typed attribute object per
 * group code and associates it with the entity, and each Get/Set pair reads or writes through that
 * object. Boundary records, path entries, 2D points and capture records are held as plain lists
 * whose setters keep the caller's reference, so later changes to those lists show up in the next
 * write. WriteEntityData writes everything in one fixed sequence: common entity data, the border
 * and fill coordinates, scalar groups, boundaries, paths, the point pairs counted by rows,
 * gradient values, the captures and finally extended data.
 */
using System.Collections.Generic;
using System.Globalization;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// 'HATCH' entity
/// </summary>
internal sealed class HatchEntity : CadEntity7, IDocumentModel2, IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    /// <summary>
    /// Boundary records passed as a whole to WriteHatchBoundaries; the constructor starts this as
    /// an empty list through SetLists.
    /// </summary>
    private List<IListStore> lists;
    /// <summary>
    /// Path records passed as a whole to WriteHatchPaths; the constructor starts this as an empty
    /// list through SetEntries.
    /// </summary>
    private List<ITransformParams> entries;
    /// <summary>
    /// 2D points written as 10/20 pairs; WriteEntityData reads only the first GetRows() of them, so
    /// the list must hold at least that many.
    /// </summary>
    private List<CadPoint2D> items;
    /// <summary>
    /// Point whose X, Y and Z are written with codes 10, 20 and 30 right after the opening groups.
    /// </summary>
    private CadPoint border;
    /// <summary>
    /// Capture records written after the gradient groups, each one writing only the values it
    /// actually holds.
    /// </summary>
    private List<NullableAttributeCapture> tables;
    /// <summary>
    /// Plain field read and written only through GetName5 and SetName3; WriteEntityData doesn't
    /// write it.
    /// </summary>
    private string name;

    /// <summary>
    /// Each field from here on is a typed attribute that holds its own value; the Get/Set pairs
    /// forward to it, and none of these fields is reassigned after construction.
    /// </summary>
    private CadStringEntry title;
    private CadShortEntry weight;
    private CadShortEntry colorIndex;
    private CadShortEntry flags;
    private CadInt32EntityProperty count;
    private CadShortEntry offset;
    private CadDoubleProperty scale;
    private CadDoubleProperty ratio;
    private CadShortEntry index;
    private CadShortEntry boundaryAnnotationFlag;
    private CadShortEntry level;
    private CadShortEntry style;
    private CadDoubleProperty angle;
    private CadInt32EntityProperty rows;
    private CadDoubleProperty referencePointX;
    private CadInt32EntityProperty dataSize;
    private CadInt32EntityProperty order;
    private CadInt32EntityProperty gradientReserved;
    private CadInt32EntityProperty pages;
    private CadInt32EntityProperty columns;
    private CadDoubleProperty padding;
    private CadDoubleProperty spacing;
    private CadDoubleProperty margin;
    private CadStringEntry gradientName;

    /// <summary>
    /// Initializes a new instance of the <see cref = "HatchEntity" /> class.
    /// </summary>
    public HatchEntity()
    {
        SetEntityType(CadConsts.CadEntityTypeName.HATCH);
        // Registers the fill vector with this entity under the shared key; its X, Y and Z are
        // later written with codes 210, 220 and 230.
        GetFill().SaveTo(StringTable.GetString(1522675576), this);
        // The border point is built from the Cad030 attribute, and only its Z attribute is passed
        // to AddEntity.
        border = new CadPoint(CadEntityAttribute.Cad030);
        AddEntity(StringTable.GetString(1522675576), border.GetZAttribute());
        items = new List<CadPoint2D>();

        // Each attribute is created by the factory for its CadEntityAttribute and associated with
        // this entity under the same key; the explicit cast must match the type the factory
        // returns for that attribute, or the constructor throws InvalidCastException.
        title = (CadStringEntry)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad002, this, StringTable.GetString(1522675576));
        weight = (CadShortEntry)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad070, this, StringTable.GetString(1522675576));
        colorIndex = (CadShortEntry)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad063, this, StringTable.GetString(1522675576));
        flags = (CadShortEntry)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad071, this, StringTable.GetString(1522675576));
        count = (CadInt32EntityProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad091, this, StringTable.GetString(1522675576));
        // Giving lists and entries empty lists here means WriteHatchBoundaries and WriteHatchPaths
        // get a list rather than null unless a caller later sets null.
        SetLists(new List<IListStore>());
        offset = (CadShortEntry)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad075, this, StringTable.GetString(1522675576));
        scale = (CadDoubleProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad052, this, StringTable.GetString(1522675576));
        ratio = (CadDoubleProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad041, this, StringTable.GetString(1522675576));
        index = (CadShortEntry)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad076, this, StringTable.GetString(1522675576));
        boundaryAnnotationFlag = (CadShortEntry)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad073, this, StringTable.GetString(1522675576));
        level = (CadShortEntry)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad077, this, StringTable.GetString(1522675576));
        style = (CadShortEntry)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad078, this, StringTable.GetString(1522675576));
        SetEntries(new List<ITransformParams>());
        angle = (CadDoubleProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad047, this, StringTable.GetString(1522675576));
        // Unlike its neighbours, rows is constructed directly instead of through
        // CreateAndAssociate, so it isn't associated with this entity; WriteEntityData still reads
        // it both for code 98 and as the bound of the point loop.
        rows = new CadInt32EntityProperty(CadEntityAttribute.Cad098);
        referencePointX = (CadDoubleProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad011, this, StringTable.GetString(1522675576));
        dataSize = (CadInt32EntityProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad099, this, StringTable.GetString(1522675576));
        order = (CadInt32EntityProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad450, this, StringTable.GetString(1522675576));
        gradientReserved = (CadInt32EntityProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad451, this, StringTable.GetString(1522675576));
        pages = (CadInt32EntityProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad452, this, StringTable.GetString(1522675576));
        columns = (CadInt32EntityProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad453, this, StringTable.GetString(1522675576));
        padding = (CadDoubleProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad460, this, StringTable.GetString(1522675576));
        spacing = (CadDoubleProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad461, this, StringTable.GetString(1522675576));
        margin = (CadDoubleProperty)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad462, this, StringTable.GetString(1522675576));
        // Starts empty, so the capture loop in WriteEntityData writes nothing until records are
        // added.
        tables = new List<NullableAttributeCapture>();
        gradientName = (CadStringEntry)CadAttributeFactory.CreateAndAssociate(CadEntityAttribute.Cad470, this, StringTable.GetString(1522675576));
    }

    /// <summary>
    /// Returns the live list, so records added through it change what WriteEntityData writes.
    /// </summary>
    public List<NullableAttributeCapture> GetTables()
    {
        return tables;
    }

    /// <summary>
    /// Stores the reference without copying it; a null list makes the foreach in WriteEntityData
    /// throw NullReferenceException.
    /// </summary>
    public void SetTables(List<NullableAttributeCapture> value)
    {
        tables = value;
    }

    /// <summary>
    /// Reads the Cad470 attribute, which is the last group written before the extended data.
    /// </summary>
    public string GetGradientName()
    {
        return gradientName.GetValue52();
    }

    public void SetGradientName(string value)
    {
        gradientName.SetValue(value);
    }

    public int GetGradientReserved()
    {
        return gradientReserved.GetValue52();
    }

    public void SetGradientReserved(int value)
    {
        gradientReserved.SetValue(value);
    }

    public short GetFlags()
    {
        return flags.GetValue52();
    }

    public void SetFlags(short value)
    {
        flags.SetValue(value);
    }

    public short GetBoundaryAnnotationFlag()
    {
        return boundaryAnnotationFlag.GetValue52();
    }

    public void SetBoundaryAnnotationFlag(short value)
    {
        boundaryAnnotationFlag.SetValue(value);
    }

    public List<IListStore> GetLists()
    {
        return lists;
    }

    public void SetLists(List<IListStore> value)
    {
        lists = value;
    }

    public CadPoint GetBorder()
    {
        return border;
    }

    /// <summary>
    /// Swaps the object that WriteEntityData reads for codes 10, 20 and 30; unlike the constructor,
    /// this doesn't pass any of the new point's attributes to AddEntity.
    /// </summary>
    public void SetBorder(CadPoint value)
    {
        border = value;
    }

    public double GetMargin()
    {
        return margin.GetValue52();
    }

    public void SetMargin(double value)
    {
        margin.SetValue(value);
    }

    public int GetColumns()
    {
        return columns.GetValue52();
    }

    public void SetColumns(int value)
    {
        columns.SetValue(value);
    }

    public double GetSpacing()
    {
        return spacing.GetValue52();
    }

    public void SetSpacing(double value)
    {
        spacing.SetValue(value);
    }

    public double GetPadding()
    {
        return padding.GetValue52();
    }

    public void SetPadding(double value)
    {
        padding.SetValue(value);
    }

    public int GetPages()
    {
        return pages.GetValue52();
    }

    public void SetPages(int value)
    {
        pages.SetValue(value);
    }

    public double GetScale()
    {
        return scale.GetValue52();
    }

    public void SetScale(double value)
    {
        scale.SetValue(value);
    }

    public short GetLevel()
    {
        return level.GetValue52();
    }

    public void SetLevel(short value)
    {
        level.SetValue(value);
    }

    public short GetIndex2()
    {
        return index.GetValue52();
    }

    public void SetIndex(short value)
    {
        index.SetValue(value);
    }

    public double GetRatio()
    {
        return ratio.GetValue52();
    }

    public void SetRatio(double value)
    {
        ratio.SetValue(value);
    }

    public short GetOffset()
    {
        return offset.GetValue52();
    }

    public void SetOffset(short value)
    {
        offset.SetValue(value);
    }

    public int GetDataSize()
    {
        return dataSize.GetValue52();
    }

    public void SetDataSize(int value)
    {
        dataSize.SetValue(value);
    }

    /// <summary>
    /// Reads its own attribute rather than being derived from GetLists().Count, so changing the
    /// boundary list leaves this value unchanged.
    /// </summary>
    public int GetCount2()
    {
        return count.GetValue52();
    }

    public void SetCount2(int value)
    {
        count.SetValue(value);
    }

    public short GetStyle()
    {
        return style.GetValue52();
    }

    public void SetStyle(short value)
    {
        style.SetValue(value);
    }

    /// <summary>
    /// Read twice per write, once for code 98 and once as the loop bound for point pairs; for
    /// example, rows 2 with three items writes items[0] and items[1] only.
    /// </summary>
    public int GetRows()
    {
        return rows.GetValue52();
    }

    public void SetRows(int value)
    {
        rows.SetValue(value);
    }

    public double GetReferencePointX()
    {
        return referencePointX.GetValue52();
    }

    public void SetReferencePointX(double value)
    {
        referencePointX.SetValue(value);
    }

    public short GetColorIndex()
    {
        return colorIndex.GetValue52();
    }

    public void SetColorIndex(short value)
    {
        colorIndex.SetValue(value);
    }

    public string GetTitle()
    {
        return title.GetValue52();
    }

    public void SetTitle(string value)
    {
        title.SetValue(value);
    }

    public double GetAngle()
    {
        return angle.GetValue52();
    }

    public void SetAngle(double value)
    {
        angle.SetValue(value);
    }

    public List<CadPoint2D> GetItems()
    {
        return items;
    }

    /// <summary>
    /// Keep this list at least as long as GetRows(), otherwise the indexing in WriteEntityData
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public void SetItems(List<CadPoint2D> value)
    {
        items = value;
    }

    public short GetWeight2()
    {
        return weight.GetValue52();
    }

    public void SetWeight(short value)
    {
        weight.SetValue(value);
    }

    public int GetOrder()
    {
        return order.GetValue52();
    }

    public void SetOrder(int value)
    {
        order.SetValue(value);
    }

    public List<ITransformParams> GetEntries()
    {
        return entries;
    }

    public void SetEntries(List<ITransformParams> value)
    {
        entries = value;
    }

    public string GetName5()
    {
        return name;
    }

    public void SetName3(string value)
    {
        name = value;
    }

    /// <summary>
    /// Double dispatch: the visitor receives this object as a HatchEntity through VisitEntity44.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity44(this);
    }

    /// <summary>
    /// The calls below fix the order of groups in the written record, so moving one changes the
    /// output sequence. Two styles are mixed: file.Write takes a literal group code string, while
    /// file.WriteAttribute looks the attribute up in EntityTable.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter file, StreamContainer streamContainer)
    {
        // Common entity data is written first, with an empty string and false passed through to
        // WriteEntity.
        WriteEntity(file, streamContainer, string.Empty, false);
        file.Write(streamContainer, StringTable.GetString(1522881431), StringTable.GetString(1522675576), CadConsts.CadAcadVersion.NONE, 3, 1);

        // Group codes are formatted with the invariant culture so the code text doesn't depend on
        // the current locale.
        file.Write(streamContainer, (10).ToString(CultureInfo.InvariantCulture), GetBorder().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        file.Write(streamContainer, (20).ToString(CultureInfo.InvariantCulture), GetBorder().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        file.Write(streamContainer, (30).ToString(CultureInfo.InvariantCulture), GetBorder().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // The fill vector registered in the constructor follows the border, as codes 210, 220 and
        // 230.
        file.Write(streamContainer, (210).ToString(CultureInfo.InvariantCulture), GetFill().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        file.Write(streamContainer, (220).ToString(CultureInfo.InvariantCulture), GetFill().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        file.Write(streamContainer, (230).ToString(CultureInfo.InvariantCulture), GetFill().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);

        file.Write(streamContainer, (2).ToString(CultureInfo.InvariantCulture), GetTitle(), CadConsts.CadAcadVersion.NONE, 3, 1);
        file.Write(streamContainer, (70).ToString(CultureInfo.InvariantCulture), GetWeight2(), CadConsts.CadAcadVersion.NONE, 3, 1);

        // The color index goes through WriteAttribute rather than Write, placed between codes 70
        // and 71.
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad063, GetColorIndex(), StringTable.GetString(1522675576));

        file.Write(streamContainer, (71).ToString(CultureInfo.InvariantCulture), GetFlags(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Writes the count attribute as it stands; nothing here compares it with the number of
        // boundary records written next.
        file.Write(streamContainer, (91).ToString(CultureInfo.InvariantCulture), GetCount2(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Boundaries follow the count directly and are written from the live list.
        file.WriteHatchBoundaries(GetLists(), streamContainer);
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad075, GetOffset(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad076, GetIndex2(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad052, GetScale(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad041, GetRatio(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad073, GetBoundaryAnnotationFlag(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad077, GetLevel(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad078, GetStyle(), StringTable.GetString(1522675576));
        // Paths come after the Cad078 attribute and before Cad047.
        file.WriteHatchPaths(GetEntries(), streamContainer);
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad047, GetAngle(), StringTable.GetString(1522675576));

        // rows is written as code 98, and the same value then bounds the loop below.
        file.Write(streamContainer, (98).ToString(CultureInfo.InvariantCulture), GetRows(), CadConsts.CadAcadVersion.NONE, 3, 1);

        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad011, GetReferencePointX(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad099, GetDataSize(), StringTable.GetString(1522675576));

        // Writes one 10/20 pair per row from items in order; rows 0 writes no pairs, and a
        // negative rows also writes none because the condition fails at once.
        for (int index = 0; index < GetRows(); index++)
        {
            file.Write(streamContainer, (10).ToString(CultureInfo.InvariantCulture), GetItems()[index].GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            file.Write(streamContainer, (20).ToString(CultureInfo.InvariantCulture), GetItems()[index].GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad450, GetOrder(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad451, GetGradientReserved(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad460, GetPadding(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad461, GetSpacing(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad452, GetPages(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad462, GetMargin(), StringTable.GetString(1522675576));
        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad453, GetColumns(), StringTable.GetString(1522675576));

        // Each capture writes up to three groups in the fixed order 463, 63, 421 and skips any
        // value that is null; a record holding only a short value writes just code 63.
        foreach (NullableAttributeCapture gr in GetTables())
        {
            if (gr.GetDoubleValue().HasValue)
            {
                file.Write(streamContainer, (463).ToString(), gr.GetDoubleValue().Value, CadConsts.CadAcadVersion.NONE, 3, 1);
            }
            if (gr.GetShortValue().HasValue)
            {
                file.Write(streamContainer, (63).ToString(), gr.GetShortValue().Value, CadConsts.CadAcadVersion.NONE, 3, 1);
            }
            if (gr.GetIntValue().HasValue)
            {
                file.Write(streamContainer, (421).ToString(), gr.GetIntValue().Value, CadConsts.CadAcadVersion.NONE, 3, 1);
            }
        }

        file.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad470, GetGradientName(), StringTable.GetString(1522675576));
        // Extended data taken from GetHeader closes the record.
        file.WriteExtendedData(streamContainer, GetHeader());
    }
}
