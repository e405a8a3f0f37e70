using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>A facility part that is not specific to a particular type of facility.</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcFacilityPartCommon4X3 : IfcFacilityPart4X3{
/// <summary>
/// <para>Predefined types of the facility part.</para>
/// </summary>
[EntityAttribute]
public IfcFacilityPartCommonTypeEnum4X3? PredefinedType { get; set; }
}
}
