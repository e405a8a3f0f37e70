using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using Enum = System.Enum;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary>
/// IFC 4X3 EXPRESS ENTITY DEFINITION: IfcMaterialDefinitionRepresentation
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcMaterialDefinitionRepresentation4X3 : IfcProductRepresentation4X3
{
private IfcMaterial4X3 mRepresentedMaterial;
/// <summary>IfcMaterial: IfcMaterial</summary>
[EntityAttribute]
public IfcMaterial4X3 RepresentedMaterial
               { get{ return mRepresentedMaterial;} set { mRepresentedMaterial = value; } }
}
}
