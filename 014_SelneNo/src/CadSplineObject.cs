/*
 * Holds the data of a spline entity and writes it as DXF group codes. The accessors have
 * stroke-style names, but each one reads or writes a single spline field, so the backing field
 * tells what a value is, not the accessor name. WriteBody writes the common entity fields first,
 * then WriteSplineData emits the spline codes in a fixed order, then the extended data. The three
 * count setters also set the capacity of the matching list, so that list must already be assigned;
 * the constructor does this.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

//
// ******************************************spline entity***************************************************
//
[Label]
internal sealed class CadSplineObject : CadEntity, IStrokeStyle, INodeBase, IStyleSheetPart, CadNamedObject, IStreamWriter
{
    /// <summary>
    /// These counts are written as codes 73, 72 and 74. They are stored apart from the lists and do
    /// not change when points or knots are added, so callers must keep them equal to the list sizes
    /// themselves.
    /// </summary>
    private short _numCtrlPts;
    private short _numKnots;
    private short _numFitPts;
    private List<CadPoint> _controlPointsList;
    private List<double> _knotValues;
    private double _knotTolerance;
    private double _controlPointTolerance;
    private short _degree;
    private int _splineFlagValue;
    private CadPoint _endTangent;
    private List<CadPoint> _fitPointslist;
    private double _fitTolerance;
    private short _startCap;
    private short _endCap;
    private CadPoint _startTangent;
    private List<double> _weights;

    /// <summary>
    /// Assigns an empty list or a new point to every field that WriteSplineData reads, so a fresh
    /// spline can be written without null checks. SetOrigin stores the end tangent and SetExtent
    /// stores the start tangent.
    /// </summary>
    public CadSplineObject()
        : base()
    {
        SetDashPoints(new List<CadPoint>());
        SetDashLengths(new List<double>());
        SetOrigin(new CadPoint());
        SetPoints(new List<CadPoint>());
        SetExtent(new CadPoint());
        SetWeights(new List<double>());
    }

    public short GetCapStyle()
    {
        return _numCtrlPts;
    }
    public void SetCapStyle(short numCtrlPts)
    {
        // Stores the control point count and makes it the capacity of the control point list. The
        // chained assignment sets the field before Capacity is set, so if the value is negative or
        // below the list's Count, List throws ArgumentOutOfRangeException and the field already
        // holds the new value.
        GetDashPoints().Capacity = _numCtrlPts = numCtrlPts;
    }
    public List<CadPoint> GetDashPoints()
    {
        return _controlPointsList;
    }
    public void SetDashPoints(List<CadPoint> controlPointsList)
    {
        _controlPointsList = controlPointsList;
    }
    public short GetJoinStyle()
    {
        return _numKnots;
    }
    public void SetJoinStyle(short numKnots)
    {
        // Uses the same pattern for the knot count and the knot list. For example, 8 presizes the
        // list for eight code 40 values.
        GetDashLengths().Capacity = _numKnots = numKnots;
    }
    public List<double> GetDashLengths()
    {
        return _knotValues;
    }
    public void SetDashLengths(List<double> knotValues)
    {
        _knotValues = knotValues;
    }
    public double GetMiterLimit()
    {
        return _knotTolerance;
    }
    public void SetMiterLimit(double knotTolerance)
    {
        _knotTolerance = knotTolerance;
    }
    public double GetDashOffset()
    {
        return _controlPointTolerance;
    }
    public void SetDashOffset(double controlPointTolerance)
    {
        _controlPointTolerance = controlPointTolerance;
    }
    public short GetAlignment()
    {
        return _degree;
    }
    public void SetAlignment(short degree)
    {
        _degree = degree;
    }
    public int GetRepeatCount()
    {
        return _splineFlagValue;
    }
    public void SetRepeatCount(int splineFlagValue)
    {
        _splineFlagValue = splineFlagValue;
    }
    public CadPoint GetOrigin()
    {
        // Returns the end tangent, which is written as the 13/23/33 point.
        return _endTangent;
    }
    public void SetOrigin(CadPoint endTangent)
    {
        _endTangent = endTangent;
    }
    public List<CadPoint> GetPoints()
    {
        return _fitPointslist;
    }
    public void SetPoints(List<CadPoint> fitPointslist)
    {
        _fitPointslist = fitPointslist;
    }
    public short GetStyle()
    {
        return _numFitPts;
    }
    public void SetStyle(short numFitPts)
    {
        // Stores the fit point count and also sets the capacity of the fit point list, whose
        // points are written as 11/21/31.
        GetPoints().Capacity = _numFitPts = numFitPts;
    }
    public double GetScale()
    {
        return _fitTolerance;
    }
    public void SetScale(double fitTolerance)
    {
        _fitTolerance = fitTolerance;
    }
    public short GetStartCap()
    {
        return _startCap;
    }
    public void SetStartCap(short startCap)
    {
        _startCap = startCap;
    }
    public short GetEndCap()
    {
        return _endCap;
    }
    public void SetEndCap(short endCap)
    {
        _endCap = endCap;
    }
    public CadPoint GetExtent()
    {
        // Returns the start tangent, which is written as the 12/22/32 point.
        return _startTangent;
    }
    public void SetExtent(CadPoint startTangent)
    {
        _startTangent = startTangent;
    }
    public List<double> GetWeights()
    {
        return _weights;
    }
    public void SetWeights(List<double> weights)
    {
        _weights = weights;
    }
    //
    // the entity type 
    //
    public override CadConsts.CadEntityTypeName GetEntityType()
    {
        return CadConsts.CadEntityTypeName.SPLINE;
    }

    /// <summary>
    /// The order is header, then flag 70, counts 71 to 74, tolerances 42 to 44, the 12/22/32
    /// point, the 13/23/33 point, the knot values, the control points and finally the fit points.
    /// </summary>
    internal void WriteSplineData(CadDxfWriter documentLayers, StreamContainer outputData)
    {
        documentLayers.WriteString(outputData, StringTable.GetString(1522881431), StringTable.GetString(1522674309), CadConsts.CadAcadVersion.NONE, 3, 1);
        // The flag value is stored as an int but written as a short, so values outside the short
        // range wrap. For example, 70000 is written as 4464.
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad070, (short)GetRepeatCount(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Code 71 is the degree. Codes 72, 73 and 74 come from the stored knot, control point and
        // fit point counts, not from the sizes of the lists that the loops below walk.
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad071, GetAlignment(), CadConsts.CadAcadVersion.NONE, 3, 1);
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad072, GetJoinStyle(), CadConsts.CadAcadVersion.NONE, 3, 1);
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad073, GetCapStyle(), CadConsts.CadAcadVersion.NONE, 3, 1);
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad074, GetStyle(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Writes the tolerances: 42 for knots, 43 for control points and 44 for fit points.
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad042, GetMiterLimit(), CadConsts.CadAcadVersion.NONE, 3, 1);
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad043, GetDashOffset(), CadConsts.CadAcadVersion.NONE, 3, 1);
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad044, GetScale(), CadConsts.CadAcadVersion.NONE, 3, 1);
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad012, GetExtent().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad022, GetExtent().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad032, GetExtent().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad013, GetOrigin().GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad023, GetOrigin().GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad033, GetOrigin().GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Writes one code 40 per knot value, in list order. An empty list writes none.
        for (int i = 0; i < GetDashLengths().Count; i++)
        {
            documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad040, GetDashLengths()[i], CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        // Writes the X, Y and Z of each control point as 10, 20 and 30 before starting the next
        // point, so the three coordinates of each point stay next to each other in the output.
        for (int i = 0; i < GetDashPoints().Count; i++)
        {
            documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad010, GetDashPoints()[i].GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad020, GetDashPoints()[i].GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
            documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad030, GetDashPoints()[i].GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
        // Fit points follow the same per-point order, using codes 11, 21 and 31.
        for (int i = 0; i < GetPoints().Count; i++)
        {
            documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad011, GetPoints()[i].GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
            documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad021, GetPoints()[i].GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
            documentLayers.WriteTagged(outputData, CadEntityAttribute.Cad031, GetPoints()[i].GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
    }
    //
    //  writes the concrete object to the cad file
    //
    internal override void WriteBody(CadDxfWriter documentLayers, StreamContainer outputData)
    {
        // The common entity fields come before the spline codes, and the extended data comes last,
        // because all of them are written one after another to the same stream.
        WriteEntityFields(documentLayers, outputData, string.Empty, false);
        WriteSplineData(documentLayers, outputData);
        documentLayers.WriteExtendedData(outputData, GetHeader());
    }
}
