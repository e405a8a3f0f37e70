using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
 [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
 public class IfcProductDefinitionShape : IfcProductRepresentation
 {
 private bool IsRepresentationOf(IfcProduct product)
 {
 if (product.Representation != null) return product.Representation.Equals(this);
 return false;
 }
 private bool IsShapeAspectOf(IfcShapeAspect shapeAspect)
 {
 if (shapeAspect.PartOfProductDefinitionShape != null) return shapeAspect.PartOfProductDefinitionShape.Equals(this);
 return false;
 }
 }
}
