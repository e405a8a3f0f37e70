using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>IfcExternalSpatialElement defines a space located exterior to the construction work but with a topological relationship to the construction. Typically the external spatial element is used to define spatial boundary conditions for thermal or acoustic analysis or for the definition of spatial zones.</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcExternalSpatialElement4X3 : IfcExternalSpatialStructureElement4X3{
/// <summary>
/// <para>The predefined types which are IFC internally available.</para>
/// </summary>
[EntityAttribute]
public IfcExternalSpatialElementTypeEnum4X3? PredefinedType { get; set; }

private Boolean IsRelatingSpace(IfcRelSpaceBoundary4X3 B_) {
            IfcRelSpaceBoundary4X3 temp = B_;  if(temp . RelatingSpace != null){  return (temp . 
            RelatingSpace) . Equals(this);}  return false;}}
}
