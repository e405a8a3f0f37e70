namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using Ifc.IFC4;
using Ifc.IFC4.Types;

/// <summary>
/// <p>An IfcRelReferencedInSpatialStructure relationship is used to denote a referenced inclusion of a set of building elements (or other building spatial elements) within a spatial structure (such as  IfcSite, IfcBuilding, IfcBuildingStorey, IfcSpace). The referenced elements may be included by reference in several spatial elements.</p>
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcRelReferencedInSpatialStructure4 : IfcRelConnects4
{
    private IfcCollection<IfcProduct4> relatedElements;
    private IfcSpatialElement4 relatingStructure;

    /// <summary>
    /// <p>Set of building elements (or other building spatial elements) that are in the set.</p>
    /// </summary>
    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcProduct4))]
    public IfcCollection<IfcProduct4> RelatedElements
    {
        get
        {
            return this.relatedElements;
        }
        set
        {
            this.relatedElements = value;
        }
    }

    /// <summary>
    /// <p>Reference to the spatial structure in which the elements are referenced.</p>
    /// </summary>
    [EntityAttribute]
    public IfcSpatialElement4 RelatingStructure
    {
        get
        {
            return this.relatingStructure;
        }
        set
        {
            this.relatingStructure = value;
        }
    }
}
