namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Ifc.IFC4;
using Ifc.IFC4.Types;

/// <summary>
/// <p>Relationship between systems and buildings that are served by the system.</p>
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcRelServicesBuildings4 : IfcRelConnects4
{
    private IfcSystem4 relatingSystem;
    private IfcCollection<IfcSpatialElement4> relatedBuildings;

    /// <summary>
    /// <p>Reference to the system that has been assigned to the set of spatial elements.</p>
    /// </summary>
    [EntityAttribute]
    public IfcSystem4 RelatingSystem
    {
        get
        {
            return this.relatingSystem;
        }
        set
        {
            this.relatingSystem = value;
        }
    }

    /// <summary>
    /// <p>Set of spatial elements to which the system is  related.</p>
    /// </summary>
    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcSpatialElement4))]
    public IfcCollection<IfcSpatialElement4> RelatedBuildings
    {
        get
        {
            return this.relatedBuildings;
        }
        set
        {
            this.relatedBuildings = value;
        }
    }
}
