using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>This subtype of the IfcResourceLevelRelationship assigns an external reference (document or library information) to objects of type IfcResourceObjectSelect.</para><para>Example: A material (as a subtype of IfcResourceObjectSelect) gets a document reference, with information about that material.</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public class IfcExternalReferenceRelationship4X3 : IfcResourceLevelRelationship4X3{
/// <summary>
/// <para>Referenced information object for the specified resource object(s).</para>
/// </summary>
[EntityAttribute]
public IfcExternalReference4X3 RelatingReference { get; set; }
/// <summary>
/// <para>Reference(s) to the resource object(s) that have a link to an external information object (document or library).</para>
/// </summary>
[EntityAttribute]
[TypeReference(TargetType = typeof(IfcResourceObjectSelect4X3))]
public IfcCollection<IfcResourceObjectSelect4X3> RelatedResourceObjects { get; set; }
}
}
