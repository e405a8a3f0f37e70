using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using Enum = System.Enum;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary>
/// IFC 4X3 EXPRESS ENTITY DEFINITION: IfcMaterialConstituent
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcMaterialConstituent4X3 : IfcMaterialDefinition4X3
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
private IfcMaterial4X3 mMaterial;
/// <summary>IfcMaterial: IfcMaterial</summary>
[EntityAttribute]
public IfcMaterial4X3 Material
               { get{ return mMaterial;} set { mMaterial = value; } }
private IfcNormalisedRatioMeasure4X3 mFraction;
/// <summary>IfcNormalisedRatioMeasure: IfcNormalisedRatioMeasure</summary>
[EntityAttribute]
public IfcNormalisedRatioMeasure4X3 Fraction
               { get{ return mFraction;} set { mFraction = value; } }
private IfcLabel4X3 mCategory;
/// <summary>IfcLabel: IfcLabel</summary>
[EntityAttribute]
public IfcLabel4X3 Category
               { get{ return mCategory;} set { mCategory = value; } }
/// <summary>
/// Inverse Attribute: OfMaterialConstituentSet of type IfcMaterialConstituentSet
/// </summary>
private bool IsOfMaterialConstituentSet(IfcMaterialConstituentSet4X3 v)
{ return v.MaterialConstituents.Equals(this); }
}
}
