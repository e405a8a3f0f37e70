/*
 * Holds the data of a HATCH entity as typed property columns plus four lists, and writes them out
 * as a sequence of group-code fields. The constructor registers every scalar column except Total
 * through ColumnFactory and creates all four lists, so the getters and setters work right after
 * construction. Four count setters also set the capacity of the list they count. Save writes each
 * of those counts ahead of its list, in a fixed order that a sequential reader of the stream
 * relies on.
 */
using System.Collections.Generic;
using SelneNo;

/// <summary>
/// Represents a hatch entity.
/// </summary>
[Tag]
internal sealed partial class ReportWriter : Component, IDwgObjectData, ISessionHolder, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    private List<BoundaryLoop> _tiles;
    private List<IKernelConfig> _labels;
    private List<BindablePoint> _points;
    private Vector3D _elevationPoint;
    /// <summary>
    /// Each entry adds up to three optional fields in Save. The list's capacity follows SetSpacing.
    /// </summary>
    private List<OptionalAttributeReader> _sections;
    private string _description;

    /// <summary>
    /// The lists are created here before any caller can reach SetRows, SetOrdinal, SetTotal or
    /// SetSpacing. Those setters change the capacity of these lists and would throw
    /// NullReferenceException on a null list.
    /// </summary>
    public ReportWriter()
    {
        axab(DxfEntityType.HATCH);
        // The session registered here supplies the X, Y and Z written under codes 210, 220 and 230
        // in Save.
        GetSession().SaveTo(StringDecoder.DecodeString(312962778), this);
        _elevationPoint = new Vector3D(CadGroupCode.Cad030);
        AddEntry(StringDecoder.DecodeString(312962778), _elevationPoint.GetBackingValue());
        // _points must exist before Total is set, because SetTotal sizes it through GetPoints.
        _points = new List<BindablePoint>();
        Summary = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, StringDecoder.DecodeString(312962778));
        Width2 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312962778));
        Level = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad063, this, StringDecoder.DecodeString(312962778));
        Weight = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312962778));
        Rows = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, StringDecoder.DecodeString(312962778));
        SetTiles(new List<BoundaryLoop>());
        Height2 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad075, this, StringDecoder.DecodeString(312962778));
        Gain = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad052, this, StringDecoder.DecodeString(312962778));
        Bias = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312962778));
        Rank = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad076, this, StringDecoder.DecodeString(312962778));
        Offset2 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, this, StringDecoder.DecodeString(312962778));
        Depth = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad077, this, StringDecoder.DecodeString(312962778));
        Ordinal2 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad078, this, StringDecoder.DecodeString(312962778));
        SetLabels(new List<IKernelConfig>());
        Factor = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad047, this, StringDecoder.DecodeString(312962778));
        // Unlike the other columns, Total is constructed directly instead of through
        // ColumnFactory. Save matches this by writing it with a literal "98" WriteField rather
        // than WriteProperty.
        Total = new IntProperty(CadGroupCode.Cad098);
        Ratio = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad011, this, StringDecoder.DecodeString(312962778));
        Columns = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad099, this, StringDecoder.DecodeString(312962778));
        Start = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad450, this, StringDecoder.DecodeString(312962778));
        Margin = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad451, this, StringDecoder.DecodeString(312962778));
        Padding = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad452, this, StringDecoder.DecodeString(312962778));
        Spacing = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad453, this, StringDecoder.DecodeString(312962778));
        Skew = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad460, this, StringDecoder.DecodeString(312962778));
        Tilt = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad461, this, StringDecoder.DecodeString(312962778));
        Scale = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad462, this, StringDecoder.DecodeString(312962778));
        _sections = new List<OptionalAttributeReader>();
        Caption = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad470, this, StringDecoder.DecodeString(312962778));
    }

    public List<OptionalAttributeReader> GetSections()
    {
        return _sections;
    }

    /// <summary>
    /// Replaces the list reference outright. A null value here makes SetSpacing throw on its
    /// capacity assignment.
    /// </summary>
    public void SetSections(List<OptionalAttributeReader> value)
    {
        _sections = value;
    }

    public string GetCaption()
    {
        return Caption.Value;
    }

    public void SetCaption(string value)
    {
        Caption.Value = value;
    }

    public int GetMargin()
    {
        return Margin.Value;
    }

    public void SetMargin(int value)
    {
        Margin.Value = value;
    }

    public short GetWeight()
    {
        return Weight.Value;
    }

    public void SetWeight(short value)
    {
        Weight.Value = value;
    }

    public short GetOffset()
    {
        return Offset2.Value;
    }

    public void SetOffset(short value)
    {
        Offset2.Value = value;
    }

    public List<BoundaryLoop> GetTiles()
    {
        return _tiles;
    }

    public void SetTiles(List<BoundaryLoop> value)
    {
        _tiles = value;
    }

    public Vector3D GetElevationPoint()
    {
        return _elevationPoint;
    }

    public void SetElevationPoint(Vector3D value)
    {
        // Only the field is replaced. Save reads X, Y and Z from whatever object is current here
        // at write time.
        _elevationPoint = value;
    }

    public double GetScale()
    {
        return Scale.Value;
    }

    public void SetScale(double value)
    {
        Scale.Value = value;
    }

    public int GetSpacing()
    {
        return Spacing.Value;
    }

    public void SetSpacing(int value)
    {
        Spacing.Value = value;
        // List.Capacity throws ArgumentOutOfRangeException when the value is below the list's
        // current Count, including any negative value. Spacing.Value is assigned first, so it
        // already holds the new value if that throw happens.
        _sections.Capacity = value;
    }

    public double GetTilt()
    {
        return Tilt.Value;
    }

    public void SetTilt(double value)
    {
        Tilt.Value = value;
    }

    public double GetSkew()
    {
        return Skew.Value;
    }

    public void SetSkew(double value)
    {
        Skew.Value = value;
    }

    public int GetPadding()
    {
        return Padding.Value;
    }

    public void SetPadding(int value)
    {
        Padding.Value = value;
    }

    public double GetGain()
    {
        return Gain.Value;
    }

    public void SetGain(double value)
    {
        Gain.Value = value;
    }

    public short GetDepth()
    {
        return Depth.Value;
    }

    public void SetDepth(short value)
    {
        Depth.Value = value;
    }

    public short GetRank()
    {
        return Rank.Value;
    }

    public void SetRank(short value)
    {
        Rank.Value = value;
    }

    public double GetBias()
    {
        return Bias.Value;
    }

    public void SetBias(double value)
    {
        Bias.Value = value;
    }

    public short GetHeight()
    {
        return Height2.Value;
    }

    public void SetHeight(short value)
    {
        Height2.Value = value;
    }

    public int GetColumns()
    {
        return Columns.Value;
    }

    public void SetColumns(int value)
    {
        Columns.Value = value;
    }

    public int GetRows()
    {
        return Rows.Value;
    }

    public void SetRows(int value)
    {
        Rows.Value = value;
        // Same capacity rule as SetSpacing, applied to the tiles list. For example, with 4 tiles
        // stored, SetRows(2) throws, while SetRows(6) only reserves room for 6 entries.
        _tiles.Capacity = value;
    }

    public short GetOrdinal()
    {
        return Ordinal2.Value;
    }

    public void SetOrdinal(short value)
    {
        Ordinal2.Value = value;
        // The short value widens to int for Capacity. A negative value, or one below the labels'
        // current Count, throws ArgumentOutOfRangeException after Ordinal2 has already changed.
        _labels.Capacity = value;
    }

    public int GetTotal()
    {
        return Total.Value;
    }

    public void SetTotal(int value)
    {
        Total.Value = value;
        // Total also bounds the point loop in Save, so the points list must hold at least Total
        // entries by the time Save runs.
        GetPoints().Capacity = value;
    }

    public double GetRatio()
    {
        return Ratio.Value;
    }

    public void SetRatio(double value)
    {
        Ratio.Value = value;
    }

    public short GetLevel()
    {
        return Level.Value;
    }

    public void SetLevel(short value)
    {
        Level.Value = value;
    }

    public string GetSummary()
    {
        return Summary.Value;
    }

    public void SetSummary(string value)
    {
        Summary.Value = value;
    }

    public double GetFactor()
    {
        return Factor.Value;
    }

    public void SetFactor(double value)
    {
        Factor.Value = value;
    }

    public List<BindablePoint> GetPoints()
    {
        return _points;
    }

    public void SetPoints(List<BindablePoint> value)
    {
        _points = value;
    }

    public short GetWidth()
    {
        return Width2.Value;
    }

    public void SetWidth(short value)
    {
        Width2.Value = value;
    }

    public int GetStart()
    {
        return Start.Value;
    }

    public void SetStart(int value)
    {
        Start.Value = value;
    }

    public List<IKernelConfig> GetLabels()
    {
        return _labels;
    }

    public void SetLabels(List<IKernelConfig> value)
    {
        _labels = value;
    }

    public string GetDescription()
    {
        return _description;
    }

    public void SetDescription(string value)
    {
        _description = value;
    }

    /// <summary>
    /// Accepts a record visitor.
    /// </summary>
    /// <param name="visitor">A record visitor.</param>
    internal override void Accept(RecordVisitor visitor)
    {
        // Double dispatch: the visitor receives this instance through its VisitRecord58 overload,
        // so the visitor picks the handling rather than this class.
        visitor.VisitRecord58(this);
    }

    /// <summary>
    /// Saves the entity data to a stream.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="stream">The stream to write the data to.</param>
    internal override void Save(DocumentWriter writer, StreamContainer stream)
    {
        // Runs before the first hatch-specific field, so whatever it writes precedes everything
        // below.
        axan(writer, stream, string.Empty, false);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962778), AutoCadVersion.NONE, 3, 1);
        // The elevation point goes out as three separate fields with literal codes 10, 20 and 30.
        // The same 10 and 20 codes reappear later for the point pairs.
        writer.WriteField(stream, "10", GetElevationPoint().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, "20", GetElevationPoint().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, "30", GetElevationPoint().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, "210", GetSession().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, "220", GetSession().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, "230", GetSession().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, "2", GetSummary(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, "70", GetWidth(), AutoCadVersion.NONE, 3, 1);
        // WriteProperty calls pass EntriesByHandle and the registered CadGroupCode. The WriteField
        // calls instead pass a literal code string and the value from the getter.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad063, GetLevel(), StringDecoder.DecodeString(312962778));
        writer.WriteField(stream, "71", GetWeight(), AutoCadVersion.NONE, 3, 1);
        // The count under 91 is written just before the tiles, but WriteNodes is given the whole
        // list whatever Rows holds.
        writer.WriteField(stream, "91", GetRows(), AutoCadVersion.NONE, 3, 1);
        writer.WriteNodes(GetTiles(), stream);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad075, GetHeight(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad076, GetRank(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad052, GetGain(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad041, GetBias(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad073, GetOffset(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad077, GetDepth(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad078, GetOrdinal(), StringDecoder.DecodeString(312962778));
        // Labels follow the count written under code 78 on the line above, as tiles follow code
        // 91.
        writer.WriteSegments(GetLabels(), stream);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad047, GetFactor(), StringDecoder.DecodeString(312962778));
        writer.WriteField(stream, "98", GetTotal(), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad011, GetRatio(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad099, GetColumns(), StringDecoder.DecodeString(312962778));
        // GetTotal() is read again on each pass, and the loop writes one 10/20 pair per index.
        // With Total 3 and 5 stored points, only indexes 0, 1 and 2 are written. With Total 3 and
        // 2 stored points, index 2 makes the List indexer throw ArgumentOutOfRangeException
        // partway through the stream.
        for (int i = 0; i < GetTotal(); i++)
        {
            writer.WriteField(stream, "10", GetPoints()[i].X, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(stream, "20", GetPoints()[i].Y, AutoCadVersion.NONE, 3, 1);
        }

        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad450, GetStart(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad451, GetMargin(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad460, GetSkew(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad461, GetTilt(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad452, GetPadding(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad462, GetScale(), StringDecoder.DecodeString(312962778));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad453, GetSpacing(), StringDecoder.DecodeString(312962778));
        // Every section in the list is written, whatever Spacing holds. Within a section, each
        // attribute with no value is skipped. A section with opacity 0.5, no blend mode and
        // channel count 2 writes 463 with 0.5, then 421 with 2.
        foreach (OptionalAttributeReader section in GetSections())
        {
            double? opacity = section.GetOpacity();
            if (opacity.HasValue)
            {
                writer.WriteField(stream, "463", opacity.Value, AutoCadVersion.NONE, 3, 1);
            }

            short? blendMode = section.GetBlendMode();
            if (blendMode.HasValue)
            {
                // Code "63" also appears earlier, as the registered Cad063 written for Level. Here
                // it appears once per section that has a blend mode.
                writer.WriteField(stream, "63", blendMode.Value, AutoCadVersion.NONE, 3, 1);
            }

            int? channelCount = section.GetChannelCount();
            if (channelCount.HasValue)
            {
                writer.WriteField(stream, "421", channelCount.Value, AutoCadVersion.NONE, 3, 1);
            }
        }

        // Caption is the last hatch field, written after all sections and before the xdata that
        // closes the entity.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad470, GetCaption(), StringDecoder.DecodeString(312962778));
        // Xdata goes last, after every hatch-specific field.
        writer.WriteXdata(stream, XdataContainer);
    }
}
