using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>The type declares signature definition type for the occurrence of an IfcFan.</para></summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcFanType4X3 : IfcFlowMovingDeviceType4X3{
/// <summary>
/// <para>Identifies the predefined types of a fan element from which the type required may be set.</para>
/// </summary>
[EntityAttribute]
public IfcFanTypeEnum4X3? PredefinedType { get; set; }
}
}
