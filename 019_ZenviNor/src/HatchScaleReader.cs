/*
 * Reads a hatch scale context object from a DWG stream into a CadAcDbHatchScaleContextData.
 * ReadBody reads the header fields, the pattern lines, the scale, the origin and the boundary path
 * entries in stream order, then calls ReadTail for the handles. The soft owner bit is read in
 * ReadBody and held in a field until ReadTail, where it decides whether a hard owner handle
 * follows. ReadCommonData adds the filled object to the document's object table.
 */
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// AcDbHatchScale Object reader
/// </summary>
internal class HatchScaleReader : DwgObjectReader
{
    /// <summary>
    /// The underlying CAD hatch scale object.
    /// </summary>
    protected readonly CadAcDbHatchScaleContextData HatchScaleData;
    /// <summary>
    /// Stores soft owner bit state.
    /// </summary>
    private bool m_SoftOwnerToken;

    /// <summary>
    /// Keeps a typed reference to the object so that ReadBody and ReadTail fill this same instance.
    /// </summary>
    public HatchScaleReader(CadAcDbHatchScaleContextData cadObject,
        AcDbObjectType type, DimensionData reader) : base(cadObject, type, reader)
    {
        HatchScaleData = cadObject;
    }
 
    /// <summary>
    /// Reads DWG data.
    /// </summary>
    public override void ReadBody()
    {
        HatchScaleData.ObjectHandle = GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(HatchScaleData.XdataContainer);
        GetHelpReader().SkipBit();
        // This count sets how many reactor handles ReadTail reads later.
        HatchScaleData.Numreactors = ReadInt();
        m_SoftOwnerToken = GetHelpReader().ReadOwnerBit();
        HatchScaleData.StorageFlag = GetHelpReader().ReadStorageFlag();
        HatchScaleData.OverrideFlags = ReadShort();
        HatchScaleData.IsFlagSet = ReadBit();
        // When count is zero or negative, the loop does not run and no pattern lines are added.
        var count = ReadShort();
        CadHatchPatternData patternScale;
        for (int i = 0; i < count; i++)
        {
            patternScale = new CadHatchPatternData();
            // The angle is read in radians and stored in degrees.
            patternScale.LineAngle = AngleConverter.RadiansToDegrees(ReadDoubleField());
            patternScale.LineBasePoint.X = ReadDoubleField();
            patternScale.LineBasePoint.Y = ReadDoubleField();
            patternScale.LineOffset.X = ReadDoubleField();
            patternScale.LineOffset.Y = ReadDoubleField();
            // This value also bounds the dash loop, so one double is read for each dash.
            patternScale.DashLengthCount = ReadShort();
            for (int j = 0; j < patternScale.DashLengthCount; j++)
            {
                patternScale.DashLengths.Add(ReadDoubleField());
            }
            HatchScaleData.GetPatternData().Add(patternScale);
        }
        // The reads must keep this order, because each read starts where the last one ended.
        HatchScaleData.SetHatchScale(this.ReadDoubleField());
        HatchScaleData.GetOriginPoint().X = this.ReadDoubleField();
        HatchScaleData.GetOriginPoint().Y = this.ReadDoubleField();
        HatchScaleData.GetOriginPoint().Z = this.ReadDoubleField();
        var loopCount = this.ReadInt();
        for (int i = 0; i < loopCount; i++)
        {
            // Each boundary path entry is one int followed by one bit.
            var loop = new StateHolder5();
            loop.SetCounter(this.ReadInt());
            loop.SetFlag(this.ReadBit());
            HatchScaleData.GetBoundaryPaths().Add(loop);
        }
        this.ReadTail();
    }

    /// <summary>
    /// Adds the object to the document's object table.
    /// </summary>
    /// <param name="document">The document.</param>
    public override void ReadCommonData(CadDocument2 document)
    {
        document.GetObjectTable().Add(HatchScaleData);
    }

    /// <summary>
    /// Reads owner, reactor and scale handles.
    /// </summary>
    protected override void ReadTail()
    {
        // With position 80 and length 100, 80 > 76, so no handles are read and they keep their
        // prior values.
        if (GetPosition() > GetStream().GetLength() - 24L)
        {
            return;
        }

        HatchScaleData.SoftOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));

        for (int i = 0; i < HatchScaleData.Numreactors; i++)
        {
            HatchScaleData.Reactors.Add(ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904)));
        }

        // A hard owner handle is read only when the owner bit was false.
        if (!m_SoftOwnerToken)
        {
            HatchScaleData.HardOwner = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
        }

        HatchScaleData.ScaleName = ComputeRelativeHandle(ReadObjectRef()).ToString(ResourceStrings2.GetString(-923316904));
    }
}
