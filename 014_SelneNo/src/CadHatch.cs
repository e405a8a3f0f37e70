/*
 * Holds the state of a hatch entity and writes it out through a CadDxfWriter. Each private field
 * has a Get/Set pair whose name often does not match the field, so follow the field rather than
 * the accessor name. Four setters (SetColumns, SetCount2, SetStyle, SetRows) store a count and
 * also set the Capacity of the matching list. WriteBody later writes those stored counts next to
 * the lists' contents. WriteBody emits everything in a fixed order. The pattern group is written
 * only when GetWeight2 returns zero, and the gradient group only when GetName5 returns a non-empty
 * string.
 */
using System.Collections.Generic;
using SelneNo;
using CadConsts = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
using CadEntityAttribute = SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute;

[Label]
internal sealed class CadHatch : ScriptableElement, IDocumentModel2, IDrawable, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    #region Private Fields

    /// <summary>
    /// Seed point count, written as Cad098. WriteBody loops this many times over __cadseed, so it
    /// must not exceed that list's Count.
    /// </summary>
    private int __numRegenHSeeds;
    /// <summary>
    /// Boundary count, written as Cad091 just before WriteHatchBoundaries writes
    /// __cadhatchBondeary. It is not derived from that list.
    /// </summary>
    private int __numberTotalBoundarys;
    /// <summary>
    /// Written as Cad078, but only inside the pattern group. SetStyle also sets the Capacity of
    /// __cadhatchDefinitionLine.
    /// </summary>
    private short __numberdefinitionlines;
    private List<IListStore> __cadhatchBondeary;
    private List<ITransformParams> __cadhatchDefinitionLine;
    private short __patternDoubleFlag;
    /// <summary>
    /// Written as Cad010/Cad020/Cad030 right after the entity fields. The constructor gives it a
    /// new CadPoint, so GetBorder does not return null by default.
    /// </summary>
    private CadPoint __elevation;
    private double __gradientShift;
    private double __patternScale;
    private int __gradientFlag;
    private double __patternAngle;
    private short __patternType;
    /// <summary>
    /// Read through GetWeight2. Zero selects the pattern group in WriteBody (Cad052, Cad041,
    /// Cad077, Cad078); any other value skips all four.
    /// </summary>
    private short __patternFill;
    private double __pixelSize;
    private short __patternIndex;
    private string __patternName;
    private List<CadPoint2D> __cadseed;
    private short __hatchStyle;
    private int __gradientcolorcount;
    /// <summary>
    /// Each entry yields three optional values in WriteBody, and this happens whether or not the
    /// gradient group was written.
    /// </summary>
    private List<NullableAttributeCapture> __cadGradientColor;
    private double __gradientOneColorTintValue;
    /// <summary>
    /// Gates the gradient group: WriteBody writes Cad450 to Cad453 and Cad460 to Cad462 only when
    /// this string is non-empty. The string itself is written at the end as optional Cad470.
    /// </summary>
    private string __ExtrProcessHatch;
    private double __gradientAngle;
    private int __gradientColorDefinition;

    #endregion

    #region Public Methods And Constructors
    /// <summary>
    /// Creates every list and the point up front, so by default the Capacity setters and WriteBody
    /// do not meet a null. Passing null to a Set method removes that.
    /// </summary>
    public CadHatch()
    {
        SetLists(new List<IListStore>());
        SetTables(new List<NullableAttributeCapture>());
        SetBorder(new CadPoint());
        SetItems(new List<CadPoint2D>());
        SetEntries(new List<ITransformParams>());
    }

    #endregion
    #region Public Properties
    public List<IListStore> GetLists()
    {
        return __cadhatchBondeary;
    }

    public void SetLists(List<IListStore> value)
    {
        __cadhatchBondeary = value;
    }

    public List<NullableAttributeCapture> GetTables()
    {
        return __cadGradientColor;
    }

    public void SetTables(List<NullableAttributeCapture> value)
    {
        __cadGradientColor = value;
    }

    public short GetFlags()
    {
        return __patternDoubleFlag;
    }

    public void SetFlags(short value)
    {
        __patternDoubleFlag = value;
    }

    public CadPoint GetBorder()
    {
        return __elevation;
    }

    public void SetBorder(CadPoint value)
    {
        __elevation = value;
    }

    public double GetMargin()
    {
        return __gradientOneColorTintValue;
    }

    public void SetMargin(double value)
    {
        __gradientOneColorTintValue = value;
    }

    public int GetColumns()
    {
        return __gradientcolorcount;
    }

    /// <summary>
    /// The field is assigned before the Capacity setter runs, because the receiver and the inner
    /// assignment are evaluated first. If Capacity throws (a negative value, or one below the
    /// list's Count), the stored count has still changed. Example: a list holding 3 colors and
    /// SetColumns(2) throws, yet GetColumns then returns 2.
    /// </summary>
    public void SetColumns(int value)
    {
        GetTables().Capacity = __gradientcolorcount = value;
    }

    public double GetSpacing()
    {
        return __gradientShift;
    }

    public void SetSpacing(double value)
    {
        __gradientShift = value;
    }

    public double GetPadding()
    {
        return __gradientAngle;
    }

    public void SetPadding(double value)
    {
        __gradientAngle = value;
    }

    public int GetPages()
    {
        return __gradientColorDefinition;
    }

    public void SetPages(int value)
    {
        __gradientColorDefinition = value;
    }

    public double GetScale()
    {
        return __patternAngle;
    }

    public void SetScale(double value)
    {
        __patternAngle = value;
    }

    public short GetLevel()
    {
        return __patternIndex;
    }

    public void SetLevel(short value)
    {
        __patternIndex = value;
    }

    public short GetIndex2()
    {
        return __patternType;
    }

    public void SetIndex(short value)
    {
        __patternType = value;
    }

    public double GetRatio()
    {
        return __patternScale;
    }

    public void SetRatio(double value)
    {
        __patternScale = value;
    }

    public short GetOffset()
    {
        return __hatchStyle;
    }

    public void SetOffset(short value)
    {
        __hatchStyle = value;
    }

    public int GetCount2()
    {
        return __numberTotalBoundarys;
    }

    /// <summary>
    /// Same evaluation order as SetColumns, applied to the boundary list. The stored value is what
    /// WriteBody writes as Cad091.
    /// </summary>
    public void SetCount2(int value)
    {
        GetLists().Capacity = __numberTotalBoundarys = value;
    }

    public short GetStyle()
    {
        return __numberdefinitionlines;
    }

    /// <summary>
    /// The short widens to int for Capacity. A negative value throws only after the field has been
    /// stored.
    /// </summary>
    public void SetStyle(short value)
    {
        GetEntries().Capacity = __numberdefinitionlines = value;
    }

    public int GetRows()
    {
        return __numRegenHSeeds;
    }

    /// <summary>
    /// This value also bounds the seed loop in WriteBody, so the seed list must hold at least this
    /// many points before writing.
    /// </summary>
    public void SetRows(int value)
    {
        GetItems().Capacity = __numRegenHSeeds = value;
    }

    public string GetTitle()
    {
        return __patternName;
    }

    public void SetTitle(string value)
    {
        __patternName = value;
    }

    public List<CadPoint2D> GetItems()
    {
        return __cadseed;
    }

    public void SetItems(List<CadPoint2D> value)
    {
        __cadseed = value;
    }

    public short GetWeight2()
    {
        return __patternFill;
    }

    public void SetWeight(short value)
    {
        __patternFill = value;
    }

    public int GetOrder()
    {
        return __gradientFlag;
    }

    public void SetOrder(int value)
    {
        __gradientFlag = value;
    }

    public List<ITransformParams> GetEntries()
    {
        return __cadhatchDefinitionLine;
    }

    public void SetEntries(List<ITransformParams> value)
    {
        __cadhatchDefinitionLine = value;
    }

    public double GetAngle()
    {
        return __pixelSize;
    }

    public void SetAngle(double value)
    {
        __pixelSize = value;
    }

    public override CadConsts.CadEntityTypeName GetEntityType()
    {
        return CadConsts.CadEntityTypeName.HATCH;
    }

    public string GetName5()
    {
        return __ExtrProcessHatch;
    }

    /// <summary>
    /// A non-empty string here switches on the gradient group in WriteBody.
    /// </summary>
    public void SetName3(string value)
    {
        __ExtrProcessHatch = value;
    }

    #endregion

    #region CadEntity Overrides

    /// <summary>
    /// The order of calls fixes the order of output. The counts come from stored fields, while
    /// WriteHatchBoundaries, WriteHatchPaths and the color loop walk the lists themselves, so
    /// callers must keep counts and lists in step.
    /// </summary>
    internal override void WriteBody(CadDxfWriter writer, StreamContainer stream)
    {
        WriteEntityFields(writer, stream, string.Empty, false);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522675576), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad010, GetBorder().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad020, GetBorder().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad030, GetBorder().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Cad210 to Cad230 carry the three coordinates of GetFill().
        writer.WriteTagged(stream, CadEntityAttribute.Cad210, GetFill().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad220, GetFill().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad230, GetFill().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad002, GetTitle(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad070, GetWeight2(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad071, GetFlags(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Writes the stored count rather than GetLists().Count. A list edited directly without
        // SetCount2 writes a mismatched pair.
        writer.WriteTagged(stream, CadEntityAttribute.Cad091, GetCount2(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteHatchBoundaries(GetLists(), stream);
        writer.WriteTagged(stream, CadEntityAttribute.Cad075, GetOffset(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad076, GetIndex2(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // When GetWeight2 is not zero, the Cad078 count is skipped, but WriteHatchPaths below
        // still writes whatever GetEntries() holds.
        if (GetWeight2() == 0)
        {
            writer.WriteTagged(stream, CadEntityAttribute.Cad052, GetScale(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.WriteTagged(stream, CadEntityAttribute.Cad041, GetRatio(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.WriteTagged(stream, CadEntityAttribute.Cad077, GetLevel(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.WriteTagged(stream, CadEntityAttribute.Cad078, GetStyle(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        writer.WriteHatchPaths(GetEntries(), stream);
        // Cad047 takes __pixelSize through GetAngle.
        writer.WriteTagged(stream, CadEntityAttribute.Cad047, GetAngle(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteTagged(stream, CadEntityAttribute.Cad098, GetRows(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // The bound is GetRows(), not the list length. Example: rows 2 with one seed point writes
        // point 0, then throws ArgumentOutOfRangeException at i = 1.
        for (int i = 0; i < GetRows(); i++)
        {
            writer.WriteTagged(stream, CadEntityAttribute.Cad010, GetItems()[i].GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.WriteTagged(stream, CadEntityAttribute.Cad020, GetItems()[i].GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        if (!string.IsNullOrEmpty(GetName5()))
        {
            writer.WriteTagged(stream, CadEntityAttribute.Cad450, GetOrder(), CadConsts.CadAcadVersion.NONE, 3, 1);
            // Inside this group Cad451 is a constant 0, not a field.
            writer.WriteTagged(stream, CadEntityAttribute.Cad451, 0, CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.WriteTagged(stream, CadEntityAttribute.Cad460, GetPadding(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.WriteTagged(stream, CadEntityAttribute.Cad461, GetSpacing(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.WriteTagged(stream, CadEntityAttribute.Cad452, GetPages(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.WriteTagged(stream, CadEntityAttribute.Cad462, GetMargin(), CadConsts.CadAcadVersion.NONE, 3, 1);
            // Cad453 is the stored color count. The loop below walks GetTables() itself, so any
            // difference between the two is written as is.
            writer.WriteTagged(stream, CadEntityAttribute.Cad453, GetColumns(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        // Runs even when GetName5 is empty and the gradient group was skipped. Each color adds
        // Cad463, Cad063 and Cad421 in that order.
        foreach (NullableAttributeCapture gradientcolor in GetTables())
        {
            writer.WriteOptional(stream, CadEntityAttribute.Cad463, gradientcolor.GetDoubleValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.WriteOptional(stream, CadEntityAttribute.Cad063, gradientcolor.GetShortValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.WriteOptional(stream, CadEntityAttribute.Cad421, gradientcolor.GetIntValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        // Cad470 follows the colors, and extended data from GetHeader closes the body.
        writer.WriteOptional(stream, CadEntityAttribute.Cad470, GetName5(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteExtendedData(stream, GetHeader());
    }

    #endregion
}
