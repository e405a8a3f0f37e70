using System;
using System.Linq;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using Enum = System.Enum;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary>
/// IFC 4X3 EXPRESS ENTITY DEFINITION: IfcMaterialDefinition
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public abstract class IfcMaterialDefinition4X3 : IfcEntityBase
{
/// <summary>
/// Inverse Attribute: AssociatedTo of type IfcRelAssociatesMaterial
/// </summary>
private bool IsAssociatedTo(IfcRelAssociatesMaterial4X3 v)
{ return v.RelatingMaterial != null && v.RelatingMaterial.Equals(this); }

/// <summary>
/// Inverse Attribute: HasExternalReferences of type IfcExternalReferenceRelationship
/// </summary>
private bool HasExternalReference(IfcExternalReferenceRelationship4X3 v)
{ return v.RelatedResourceObjects != null && v.RelatedResourceObjects.Select<object>(s => s.Value).Contains(this); }

/// <summary>
/// Inverse Attribute: HasProperties of type IfcMaterialProperties
/// </summary>
private bool HasProperties(IfcMaterialProperties4X3 v)
{ return (object)v.Material != null && v.Material.Equals(this); }
}
}
