using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>An IfcFan is a device which imparts mechanical energy on a gaseous medium for the purpose of moving or circulating air.</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcFan4X3 : IfcFlowMovingDevice4X3{
/// <summary>
/// <para>Predefined generic types for a fan that are specified in an enumeration.</para>
/// </summary>
[EntityAttribute]
public IfcFanTypeEnum4X3? PredefinedType { get; set; }
}
}
