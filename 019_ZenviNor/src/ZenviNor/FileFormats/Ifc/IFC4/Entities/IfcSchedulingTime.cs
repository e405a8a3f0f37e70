namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// The IfcSchedulingTime Class
/// </summary>
/// <remarks><para>IfcSchedulingTime is an abstract supertype which handles scheduler's time parameters that constraint the overall scheduling algorithm.
/// </para>
/// </remarks>
[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcSchedulingTime : IfcEntityBase
{
    private IfcLabel name;
    private IfcDataOriginEnum? dataOrigin;
    private IfcLabel userDefinedDataOrigin;

    /// <summary>
    /// The user defined name of the object.
    /// </summary>
    [SchemaAttr]
    public IfcLabel Name
    {
        get { return name; }
        set { name = value; }
    }

    /// <summary>
    /// The user defined origin of the data: HISTORICAL - History data; RECONCILED - Reconciled (plan aligned to actual) data; PLANNED - Data used for planning; ACTUAL - Data is the current plan.
    /// </summary>
    [SchemaAttr]
    public IfcDataOriginEnum? DataOrigin
    {
        get { return dataOrigin; }
        set { dataOrigin = value; }
    }

    /// <summary>
    /// The user defined name of the origin of the data. This may depend on the namespace.
    /// </summary>
    [SchemaAttr]
    public IfcLabel UserDefinedDataOrigin
    {
        get { return userDefinedDataOrigin; }
        set { userDefinedDataOrigin = value; }
    }
}
