using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using Enum = System.Enum;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary>
/// IFC 4X3 EXPRESS ENTITY DEFINITION: IfcMaterialLayer
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcMaterialLayer4X3 : IfcMaterialDefinition4X3
{
private IfcMaterial4X3 mMaterial;
/// <summary>IfcMaterial: IfcMaterial</summary>
[EntityAttribute]
public IfcMaterial4X3 Material
               { get{ return mMaterial;} set { mMaterial = value; } }
private IfcNonNegativeLengthMeasure4X3 mLayerThickness;
/// <summary>IfcNonNegativeLengthMeasure: IfcNonNegativeLengthMeasure</summary>
[EntityAttribute]
public IfcNonNegativeLengthMeasure4X3 LayerThickness
               { get{ return mLayerThickness;} set { mLayerThickness = value; } }
private IfcLogical4X3 mIsVentilated;
/// <summary>IfcLogical: IfcLogical</summary>
[EntityAttribute]
public IfcLogical4X3 IsVentilated
               { get{ return mIsVentilated;} set { mIsVentilated = value; } }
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
private IfcLabel4X3 mCategory;
/// <summary>IfcLabel: IfcLabel</summary>
[EntityAttribute]
public IfcLabel4X3 Category
               { get{ return mCategory;} set { mCategory = value; } }
private IfcInteger4X3 mPriority;
/// <summary>IfcInteger: IfcInteger</summary>
[EntityAttribute]
public IfcInteger4X3 Priority
               { get{ return mPriority;} set { mPriority = value; } }
/// <summary>
/// Inverse Attribute: ToMaterialLayerSet of type IfcMaterialLayerSet
/// </summary>
private bool IsInMaterialLayerSet(IfcMaterialLayerSet4X3 v)
{ return v.MaterialLayers.Contains(this); }
}
}
