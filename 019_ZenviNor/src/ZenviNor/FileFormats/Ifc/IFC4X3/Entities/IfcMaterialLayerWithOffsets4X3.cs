using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using Enum = System.Enum;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary>
/// IFC 4X3 EXPRESS ENTITY DEFINITION: IfcMaterialLayerWithOffsets
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcMaterialLayerWithOffsets4X3 : IfcMaterialLayer4X3
{
private IfcLayerSetDirectionEnum4X3? mOffsetDirection;
/// <summary>IfcLayerSetDirectionEnum: IfcLayerSetDirectionEnum</summary>
[EntityAttribute]
public IfcLayerSetDirectionEnum4X3? OffsetDirection
               { get{ return mOffsetDirection;} set { mOffsetDirection = value; } }
private IfcCollection<IfcLengthMeasure4X3> mOffsetValues;
/// <summary>Collection of IfcLengthMeasure</summary>
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcLengthMeasure4X3))]
public IfcCollection<IfcLengthMeasure4X3> OffsetValues
               { get{ return mOffsetValues;} set { mOffsetValues = value; } }
}
}
