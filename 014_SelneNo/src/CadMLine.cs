/*
 * Models a multiline entity made of seven attribute entries for codes 2, 340, 40, 70, 71, 72 and
 * 73, a code 10/20/30 start point, the inherited fill point and a list of segment records. The
 * constructor creates all of these and registers the entries and points with the entity. The
 * getters and setters read and write those entries by code, not by the names they carry.
 * WriteEntityData emits the fixed entries first and then walks every segment, writing three points
 * and two runs of counted values for each.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// MLINE entity
/// </summary>
[Label]
internal sealed partial class CadMLine : CadEntity7
{
    #region Fields

    private List<CadTableData> m_segments;
    private CadPoint m_startPoint;
    #endregion Fields

    /// <summary>
    /// constructor
    /// </summary>
    public CadMLine()
        : base()
    {
        SetEntityType(CadConsts.CadEntityTypeName.MLINE);

        // Each cast expects the factory to return that concrete entry type for the code; any other
        // type throws InvalidCastException here.
        this.Handle_ = (CadStringEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad002, this, StringTable.GetString(1522673869));
        this.m_styleObjectHandle = (CadStringEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad340, this, StringTable.GetString(1522673869));
        this.m_multilineScale = (CadDoubleProperty)CadAttributeFactory.Create(CadEntityAttribute.Cad040, this, StringTable.GetString(1522673869));
        this.m_flagBit = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad070, this, StringTable.GetString(1522673869));
        this.m_multilineJustification = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad071, this, StringTable.GetString(1522673869));
        this.m_styleFlag = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad072, this, StringTable.GetString(1522673869));
        this.m_vertexCount = (CadShortEntry)CadAttributeFactory.Create(CadEntityAttribute.Cad073, this, StringTable.GetString(1522673869));

        this.m_startPoint = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        this.m_startPoint.SaveTo(StringTable.GetString(1522673869), this);
        // The fill point comes from the base class and is registered under the same key;
        // WriteEntityData writes it as codes 210, 220 and 230.
        this.GetFill().SaveTo(StringTable.GetString(1522673869), this);

        // Starts empty, so a new multiline writes no segment groups.
        this.m_segments = new List<CadTableData>();
    }

    public short GetDimensionFlags()
    {
        // Reads the code-73 entry.
        return this.m_vertexCount.GetValue52();
    }

    public void SetDimensionFlags(short value)
    {
        this.m_vertexCount.SetValue(value);
    }

    /// <summary>
    /// Gets the segments in the container.
    /// </summary>
    public List<CadTableData> GetLineSegments()
    {
        // The live list is returned, so adding or removing items changes what WriteEntityData
        // writes.
        return this.m_segments;
    }

    /// <summary>
    /// Sets the segments in the container.
    /// </summary>
    public void SetLineSegments(List<CadTableData> value)
    {
        // A null list makes the foreach in WriteEntityData throw NullReferenceException.
        this.m_segments = value;
    }

    public CadPoint GetStartPoint()
    {
        return this.m_startPoint;
    }

    public string GetStyleName()
    {
        // Reads the code-2 entry.
        return this.Handle_.GetValue52();
    }

    public void SetStyleName(string value)
    {
        this.Handle_.SetValue(value);
    }

    public short GetLineCount()
    {
        // Reads the code-71 entry.
        return this.m_multilineJustification.GetValue52();
    }

    public void SetLineCount(short value)
    {
        this.m_multilineJustification.SetValue(value);
    }

    /// <summary>
    /// Gets the Multiline scale.
    /// </summary>
    public double GetScale()
    {
        return this.m_multilineScale.GetValue52();
    }

    /// <summary>
    /// Sets the Multiline scale.
    /// </summary>
    public void SetScale(double value)
    {
        this.m_multilineScale.SetValue(value);
    }

    /// <summary>
    /// Gets the style object handle.
    /// </summary>
    internal string GetStyleHandle()
    {
        return this.m_styleObjectHandle.GetValue52();
    }

    /// <summary>
    /// Sets the style object handle.
    /// </summary>
    internal void SetStyleHandle(string value)
    {
        this.m_styleObjectHandle.SetValue(value);
    }

    public short GetFillFlags()
    {
        // Reads the code-72 entry.
        return this.m_styleFlag.GetValue52();
    }

    public void SetFillFlags(short value)
    {
        this.m_styleFlag.SetValue(value);
    }

    public short GetJustification()
    {
        // Reads the code-70 entry.
        return this.m_flagBit.GetValue52();
    }

    public void SetJustification(short value)
    {
        this.m_flagBit.SetValue(value);
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        // Double dispatch: the visitor receives this entity through its VisitEntity66 overload.
        visitor.VisitEntity66(this);
    }

    /// <summary>
    /// writes the entity data to the dxf file
    /// </summary>
    /// <param name="dxfFile"></param>
    /// <param name="stream"></param>
    internal override void WriteEntityData(CadDxfWriter dxfFile, StreamContainer stream)
    {
        // The entity header goes out first, then the subclass marker, then the fixed entries in
        // code order 2, 340, 40, 70, 71, 72, 73, 10–30 and 210–230.
        WriteEntity(dxfFile, stream, string.Empty, false);

        dxfFile.WriteValue(stream, StringTable.GetString(1522881431), StringTable.GetString(1522673869), CadConsts.CadAcadVersion.NONE, 3, 1);
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad002, this.GetStyleName(), StringTable.GetString(1522673869));
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad340, this.GetStyleHandle(), StringTable.GetString(1522673869));
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad040, this.GetScale(), StringTable.GetString(1522673869));
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad070, this.GetJustification(), StringTable.GetString(1522673869));
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad071, this.GetLineCount(), StringTable.GetString(1522673869));
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad072, this.GetFillFlags(), StringTable.GetString(1522673869));
        // The code-73 value is written as stored; it is not recomputed from the segment list here.
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad073, this.GetDimensionFlags(), StringTable.GetString(1522673869));
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad010, this.GetStartPoint().GetX(), StringTable.GetString(1522673869));
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad020, this.GetStartPoint().GetY(), StringTable.GetString(1522673869));
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad030, this.GetStartPoint().GetZ(), StringTable.GetString(1522673869));
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad210, this.GetFill().GetX(), StringTable.GetString(1522673869));
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad220, this.GetFill().GetY(), StringTable.GetString(1522673869));
        dxfFile.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad230, this.GetFill().GetZ(), StringTable.GetString(1522673869));

        foreach (CadTableData segment in GetLineSegments())
        {
            // Each segment's three points are written in reverse accessor order: third under
            // 11/21/31, second under 12/22/32, first under 13/23/33.
            dxfFile.WriteValue(stream, 11.ToString(), segment.GetThirdIndex().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            dxfFile.WriteValue(stream, 21.ToString(), segment.GetThirdIndex().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
            dxfFile.WriteValue(stream, 31.ToString(), segment.GetThirdIndex().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
            dxfFile.WriteValue(stream, 12.ToString(), segment.GetSecondIndex().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            dxfFile.WriteValue(stream, 22.ToString(), segment.GetSecondIndex().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
            dxfFile.WriteValue(stream, 32.ToString(), segment.GetSecondIndex().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
            dxfFile.WriteValue(stream, 13.ToString(), segment.GetFirstIndex().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            dxfFile.WriteValue(stream, 23.ToString(), segment.GetFirstIndex().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
            dxfFile.WriteValue(stream, 33.ToString(), segment.GetFirstIndex().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);

            // The two offsets are declared inside the loop, so they restart at 0 for every
            // segment.
            int sum = 0, lengthSum = 0, i;
            // Each code-74 entry is a count of the code-41 values that follow it, taken from the
            // flat DoubleTags list starting at the running offset sum. With ShortTags values 2 and
            // 3, the first pass writes DoubleTags[0] and [1] and sets sum to 2. The second pass
            // writes [2] to [4] and sets sum to 5.
            for (i = 0; i < segment.GetShortTags().Count; i++)
            {
                dxfFile.WriteValue(stream, 74.ToString(), (CadObjectBase)segment.GetShortTags()[i], CadConsts.CadAcadVersion.NONE, 3, 1);

                for (var j = 0; j < segment.GetShortTags()[i].GetValue52(); j++)
                {
                    // DoubleTags must hold at least the sum of all code-74 counts, or the List
                    // indexer throws ArgumentOutOfRangeException.
                    dxfFile.WriteValue(stream, 41.ToString(), (CadObjectBase)segment.GetDoubleTags()[j + sum], CadConsts.CadAcadVersion.NONE, 3, 1);
                }
                sum += segment.GetShortTags()[i].GetValue52();

                // The code-75 count and its code-42 values follow the same pattern over
                // ShortValues and DoubleValues, with lengthSum as the offset. ShortValues is
                // indexed by i, so it needs at least as many items as ShortTags.
                dxfFile.WriteValue(stream, 75.ToString(), (CadObjectBase)segment.GetShortValues()[i], CadConsts.CadAcadVersion.NONE, 3, 1);

                for (var j = 0; j < segment.GetShortValues()[i].GetValue52(); j++)
                {
                    dxfFile.WriteValue(stream, 42.ToString(), (CadObjectBase)segment.GetDoubleValues()[j + lengthSum], CadConsts.CadAcadVersion.NONE, 3, 1);
                }
                lengthSum += segment.GetShortValues()[i].GetValue52();
            }
        }

        // Extended data comes last, after all segments.
        dxfFile.WriteExtendedData(stream, GetHeader());
    }
}
