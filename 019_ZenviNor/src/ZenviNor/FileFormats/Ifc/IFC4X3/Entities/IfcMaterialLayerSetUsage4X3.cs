using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using Enum = System.Enum;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary>
/// IFC 4X3 EXPRESS ENTITY DEFINITION: IfcMaterialLayerSetUsage
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcMaterialLayerSetUsage4X3 : IfcMaterialUsageDefinition4X3
{
private IfcMaterialLayerSet4X3 mForLayerSet;
/// <summary>IfcMaterialLayerSet: IfcMaterialLayerSet</summary>
[EntityAttribute]
public IfcMaterialLayerSet4X3 ForLayerSet
               { get{ return mForLayerSet;} set { mForLayerSet = value; } }
private IfcLayerSetDirectionEnum4X3? mLayerSetDirection;
/// <summary>IfcLayerSetDirectionEnum: IfcLayerSetDirectionEnum</summary>
[EntityAttribute]
public IfcLayerSetDirectionEnum4X3? LayerSetDirection
               { get{ return mLayerSetDirection;} set { mLayerSetDirection = value; } }
private IfcDirectionSenseEnum4X3? mDirectionSense;
/// <summary>IfcDirectionSenseEnum: IfcDirectionSenseEnum</summary>
[EntityAttribute]
public IfcDirectionSenseEnum4X3? DirectionSense
               { get{ return mDirectionSense;} set { mDirectionSense = value; } }
private IfcLengthMeasure4X3 mOffsetFromReferenceLine;
/// <summary>IfcLengthMeasure: IfcLengthMeasure</summary>
[EntityAttribute]
public IfcLengthMeasure4X3 OffsetFromReferenceLine
               { get{ return mOffsetFromReferenceLine;} set { mOffsetFromReferenceLine = value; } }
private IfcPositiveLengthMeasure4X3 mReferenceExtent;
/// <summary>IfcPositiveLengthMeasure: IfcPositiveLengthMeasure</summary>
[EntityAttribute]
public IfcPositiveLengthMeasure4X3 ReferenceExtent
               { get{ return mReferenceExtent;} set { mReferenceExtent = value; } }
}
}
