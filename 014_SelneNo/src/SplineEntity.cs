/*
 * Holds the data of a spline entity and writes it out as CAD group codes. The constructor gives
 * every list an empty instance and both tangents a default-constructed Vector3D, so the getters
 * return usable objects until a setter replaces them. Several accessor names do not match their
 * fields: GetCodes and GetEntries reach the control points, GetValueCount and GetValues the knots,
 * GetWeight and GetItems the fit points, GetTarget the start tangent and GetOwner the end tangent.
 * WriteBody writes the common properties, then the spline geometry, then the extended data.
 */
using System.Collections.Generic;

[Tag]
internal sealed class SplineEntity : CadEntity, ISegmentSettings, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    /// <summary>
    /// Read by GetCodes and written as Cad073. It is stored apart from controlPoints.Count, so it
    /// must be kept equal to the list size by whoever fills the list.
    /// </summary>
    private short controlPointCount;

    /// <summary>
    /// Read by GetValueCount and written as Cad072; it is not derived from knots.Count.
    /// </summary>
    private short knotCount;

    /// <summary>
    /// Read by GetWeight and written as Cad074; it is not derived from fitPoints.Count.
    /// </summary>
    private short fitPointCount;

    private System.Collections.Generic.List<Vector3D> controlPoints;

    private System.Collections.Generic.List<double> knots;

    /// <summary>
    /// Reached through GetScale and SetScale and written as Cad042.
    /// </summary>
    private double knotTolerance;

    /// <summary>
    /// Reached through GetOffset and SetOffset and written as Cad043.
    /// </summary>
    private double controlTolerance;

    private short flags;

    private int depth;

    /// <summary>
    /// Reached through GetOwner and SetOwner and written as Cad013, Cad023 and Cad033.
    /// </summary>
    private Vector3D endTangent;

    private System.Collections.Generic.List<Vector3D> fitPoints;

    /// <summary>
    /// Reached through GetGamma and SetGamma and written as Cad044.
    /// </summary>
    private double fitTolerance;

    private short style;

    private short layer;

    /// <summary>
    /// Reached through GetTarget and SetTarget and written as Cad012, Cad022 and Cad032.
    /// </summary>
    private Vector3D startTangent;

    private System.Collections.Generic.List<double> samples;

    /// <summary>
    /// The lists are created here so that WriteGeometry can enumerate them and the count setters
    /// can assign Capacity without hitting a null list.
    /// </summary>
    public SplineEntity()
    {
        SetEntries(new List<Vector3D>());

        SetValues(new List<double>());

        SetOwner(new Vector3D());

        SetItems(new List<Vector3D>());

        SetTarget(new Vector3D());

        SetSamples(new List<double>());
    }

    [System.Runtime.CompilerServices.SpecialName]
    public short GetCodes()
    {
        short result = controlPointCount;
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetCodes(short value)
    {
        System.Collections.Generic.List<Vector3D> entries = GetEntries();
        controlPointCount = value;
        // Capacity only reserves space and adds no elements. For example, SetCodes(4) on an empty
        // list leaves Count at 0, so Cad073 is written as 4 while no Cad010 triples follow. A
        // negative value, or one below the list's current Count, makes the Capacity setter throw
        // ArgumentOutOfRangeException, and controlPointCount already holds the new value by then.
        entries.Capacity = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.List<Vector3D> GetEntries()
    {
        System.Collections.Generic.List<Vector3D> result = controlPoints;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetEntries(System.Collections.Generic.List<Vector3D> value)
    {
        controlPoints = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public short GetValueCount()
    {
        short result = knotCount;
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetValueCount(short value)
    {
        System.Collections.Generic.List<double> values = GetValues();
        knotCount = value;
        // Follows the same rule as SetCodes for the knot list: the capacity tracks the stored
        // count, but the number of elements does not change.
        values.Capacity = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.List<double> GetValues()
    {
        System.Collections.Generic.List<double> result = knots;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetValues(System.Collections.Generic.List<double> value)
    {
        knots = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double GetScale()
    {
        double result = knotTolerance;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetScale(double value)
    {
        knotTolerance = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double GetOffset()
    {
        double result = controlTolerance;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOffset(double value)
    {
        controlTolerance = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public short GetFlags()
    {
        short result = flags;
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetFlags(short value)
    {
        flags = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetDepth()
    {
        int result = depth;
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetDepth(int value)
    {
        depth = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Vector3D GetOwner()
    {
        Vector3D result = endTangent;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetOwner(Vector3D value)
    {
        endTangent = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.List<Vector3D> GetItems()
    {
        System.Collections.Generic.List<Vector3D> result = fitPoints;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetItems(System.Collections.Generic.List<Vector3D> value)
    {
        fitPoints = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public short GetWeight()
    {
        short result = fitPointCount;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetWeight(short value)
    {
        System.Collections.Generic.List<Vector3D> items = GetItems();
        fitPointCount = value;
        // Follows the same rule as SetCodes for the fit point list: the capacity tracks the stored
        // count, but the number of elements does not change.
        items.Capacity = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public double GetGamma()
    {
        double result = fitTolerance;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetGamma(double value)
    {
        fitTolerance = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public short GetStyle()
    {
        short result = style;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetStyle(short value)
    {
        style = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public short GetLayer()
    {
        short result = layer;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetLayer(short value)
    {
        layer = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public Vector3D GetTarget()
    {
        Vector3D result = startTangent;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetTarget(Vector3D value)
    {
        startTangent = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.List<double> GetSamples()
    {
        System.Collections.Generic.List<double> result = samples;

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetSamples(System.Collections.Generic.List<double> value)
    {
        samples = value;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override DxfEntityType Mode()
    {
        // The result is fixed and no field affects it.
        DxfEntityType result = DxfEntityType.SPLINE;
        return result;
    }

    internal void WriteGeometry(DocumentWriter entityContext, SelneNo.StreamContainer streamContainer)
    {
        // Writes the marker field before any spline group. Both its key and its value come from
        // StringDecoder. Every write in this method passes the same AutoCadVersion.NONE, 3 and 1
        // arguments.
        entityContext.WriteField(streamContainer, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964409), AutoCadVersion.NONE, 3, 1);
        // These four header values come from the stored fields, not from the list sizes. Cad072 to
        // Cad074 are accurate only if those fields were kept in step with the lists.
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad071, GetFlags(), AutoCadVersion.NONE, 3, 1);
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad072, GetValueCount(), AutoCadVersion.NONE, 3, 1);
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad073, GetCodes(), AutoCadVersion.NONE, 3, 1);
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad074, GetWeight(), AutoCadVersion.NONE, 3, 1);

        // The three tolerances are written in this order: knot tolerance as Cad042, control
        // tolerance as Cad043, fit tolerance as Cad044.
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad042, GetScale(), AutoCadVersion.NONE, 3, 1);
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad043, GetOffset(), AutoCadVersion.NONE, 3, 1);
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad044, GetGamma(), AutoCadVersion.NONE, 3, 1);
        // The start tangent comes from GetTarget and is written before the end tangent from
        // GetOwner. Each coordinate fetches the vector again through its getter.
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad012, GetTarget().X, AutoCadVersion.NONE, 3, 1);
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad022, GetTarget().Y, AutoCadVersion.NONE, 3, 1);
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad032, GetTarget().Z, AutoCadVersion.NONE, 3, 1);
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad013, GetOwner().X, AutoCadVersion.NONE, 3, 1);
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad023, GetOwner().Y, AutoCadVersion.NONE, 3, 1);
        entityContext.WriteValue(streamContainer, CadGroupCode.Cad033, GetOwner().Z, AutoCadVersion.NONE, 3, 1);
        // Writes one Cad040 value per knot, in list order. An empty list writes nothing, even when
        // the stored knot count is nonzero.
        foreach (double knotValue in GetValues())
        {
            entityContext.WriteValue(streamContainer, CadGroupCode.Cad040, knotValue, AutoCadVersion.NONE, 3, 1);
        }

        // The loop uses the live list Count, so the number of Cad010/020/030 triples can differ
        // from the value written as Cad073.
        for (int i = 0; i < GetEntries().Count; i++)
        {
            entityContext.WriteValue(streamContainer, CadGroupCode.Cad010, GetEntries()[i].X, AutoCadVersion.NONE, 3, 1);
            entityContext.WriteValue(streamContainer, CadGroupCode.Cad020, GetEntries()[i].Y, AutoCadVersion.NONE, 3, 1);
            entityContext.WriteValue(streamContainer, CadGroupCode.Cad030, GetEntries()[i].Z, AutoCadVersion.NONE, 3, 1);
        }

        // Fit points follow as Cad011/021/031 triples, one per list element, after all control
        // points.
        foreach (Vector3D item in GetItems())
        {
            entityContext.WriteValue(streamContainer, CadGroupCode.Cad011, item.X, AutoCadVersion.NONE, 3, 1);
            entityContext.WriteValue(streamContainer, CadGroupCode.Cad021, item.Y, AutoCadVersion.NONE, 3, 1);
            entityContext.WriteValue(streamContainer, CadGroupCode.Cad031, item.Z, AutoCadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes the entity body
    /// </summary>
    /// <param name="entityContext">entity stream writer</param>
    /// <param name="streamContainer">Stream container</param>
    internal override void WriteBody(DocumentWriter entityContext, SelneNo.StreamContainer streamContainer)
    {
        // The calls run in a fixed order, so the spline groups always sit between the common
        // properties and the extended data.
        WriteProperties(entityContext, streamContainer, string.Empty, false);
        WriteGeometry(entityContext, streamContainer);

        // The extended data comes from the inherited XdataContainer and closes the entity body.
        entityContext.WriteXdata(streamContainer, XdataContainer);
    }
}
