using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>IfcExtrudedAreaSolidTapered includes an end profile in addition to the swept area; the defining profile can vary linearly along the sweep length. All points in the swept area are morphed from the starting profile to the ending profile by linear interpolation.</para></summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcExtrudedAreaSolidTapered4X3 : IfcExtrudedAreaSolid4X3{
/// <summary>
/// <para>The surface defining the end of the swept area. The points of the profile boundary curve are morphed from the swept area to the end profile.</para>
/// </summary>
[EntityAttribute]
public IfcProfileDef4X3 EndSweptArea { get; set; }
}
}
