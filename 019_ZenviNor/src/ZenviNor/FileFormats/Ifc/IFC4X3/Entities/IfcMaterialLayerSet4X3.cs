using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using Enum = System.Enum;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary>
/// IFC 4X3 EXPRESS ENTITY DEFINITION: IfcMaterialLayerSet
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcMaterialLayerSet4X3 : IfcMaterialDefinition4X3
{
private IfcCollection<IfcMaterialLayer4X3> mMaterialLayers;
/// <summary>Collection of IfcMaterialLayer</summary>
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcMaterialLayer4X3))]
public IfcCollection<IfcMaterialLayer4X3> MaterialLayers
               { get{ return mMaterialLayers;} set { mMaterialLayers = value; } }
private IfcLabel4X3 mLayerSetName;
/// <summary>IfcLabel: IfcLabel</summary>
[EntityAttribute]
public IfcLabel4X3 LayerSetName
               { get{ return mLayerSetName;} set { mLayerSetName = value; } }
private IfcText4X3 mDescription;
/// <summary>IfcText: IfcText</summary>
[EntityAttribute]
public IfcText4X3 Description
               { get{ return mDescription;} set { mDescription = value; } }
}
}
