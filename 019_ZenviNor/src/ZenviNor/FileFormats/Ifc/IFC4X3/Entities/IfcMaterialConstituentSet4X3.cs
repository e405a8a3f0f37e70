using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using Enum = System.Enum;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary>
/// IFC 4X3 EXPRESS ENTITY DEFINITION: IfcMaterialConstituentSet
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcMaterialConstituentSet4X3 : IfcMaterialDefinition4X3
{
private IfcLabel4X3 mName;
/// <summary>IfcLabel: IfcLabel</summary>
[EntityAttribute]
public IfcLabel4X3 Name
               { get{ return mName;} set { mName = value; } }
private IfcText4X3 mDescription;
/// <summary>IfcText: IfcText</summary>
[EntityAttribute]
public IfcText4X3 Description
               { get{ return mDescription;} set { mDescription = value; } }
private IfcCollection<IfcMaterialConstituent4X3> mMaterialConstituents;
/// <summary>Collection of IfcMaterialConstituent</summary>
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcMaterialConstituent4X3))]
public IfcCollection<IfcMaterialConstituent4X3> MaterialConstituents
               { get{ return mMaterialConstituents;} set { mMaterialConstituents = value; } }
}
}
