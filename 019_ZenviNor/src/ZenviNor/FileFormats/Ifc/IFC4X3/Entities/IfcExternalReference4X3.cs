using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities{
/// <summary><para>This entity references a collection of information from one or more documents, e.g. documentation or properties.</para>
/// <para>The entity IfcExternalReference is a super type for IfcDocumentReference and IfcLibraryReference.</para>
/// </summary>
[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public abstract class IfcExternalReference4X3 : IfcEntityBase{
/// <summary>
/// <para>Location:</para>
/// <para>Reference to the location where the external information is managed (Uniform Resource Identifier according to RFC 3986).</para>
/// </summary>
[EntityAttribute]
public IfcURIReference4X3 Location { get; set; }
/// <summary>
/// <para>Identification:</para>
/// <para>Identification of the external information as it is managed by the system where it is referenced.</para>
/// </summary>
[EntityAttribute]
public IfcIdentifier4X3 Identification { get; set; }
/// <summary>
/// <para>Name:</para>
/// <para>A short label for the external reference, typically used for display purposes.</para>
/// </summary>
[EntityAttribute]
public IfcLabel4X3 Name { get; set; }

private Boolean IsRelatingReference(IfcExternalReferenceRelationship4X3 B_) {
            IfcExternalReferenceRelationship4X3 temp = B_;  if((object)(temp . RelatingReference) != null){  return 
            (temp . RelatingReference) . Equals(this);}  return false;}}
}
