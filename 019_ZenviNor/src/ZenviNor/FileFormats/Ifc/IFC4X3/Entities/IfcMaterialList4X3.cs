using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using Enum = System.Enum;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary>
/// IFC 4X3 EXPRESS ENTITY DEFINITION: IfcMaterialList
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcMaterialList4X3 : IfcEntityBase
{
private IfcCollection<IfcMaterial4X3> mMaterials;
/// <summary>Collection of IfcMaterial</summary>
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcMaterial4X3))]
public IfcCollection<IfcMaterial4X3> Materials
               { get{ return mMaterials;} set { mMaterials = value; } }
}
}
