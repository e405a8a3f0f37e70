using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>IfcFacilityPart is a spatial structure element that represents a part of a facility, such as a section or phase of it.</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public abstract class IfcFacilityPart4X3 : IfcSpatialStructureElement4X3{
/// <summary>
/// <para>Indicator of the facility part's usage.</para>
/// </summary>
[EntityAttribute]
public IfcFacilityUsageEnum4X3? UsageType { get; set; }
}
}
