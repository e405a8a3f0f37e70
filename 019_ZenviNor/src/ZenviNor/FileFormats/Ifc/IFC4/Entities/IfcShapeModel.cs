/*
 * Abstract base for shape models that adds only a private test of whether this model appears in a
 * given IfcShapeAspect's ShapeRepresentations.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    // ENTITY IfcShapeModel 
    /// <remarks>
    /// 	<para>Definition from IFC4.2 documentation: http://www.buildingsmart-tech.org/ifc/IFC4x2/beta1/html/schema/shared/presentation/lexical/ifcshapemodel.htm</para>
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcShapeModel : IfcRepresentation
    {
        private bool IsRepresentationOf(IfcShapeAspect ShapeAspect)
        {
            // A null collection yields false instead of throwing, but a null aspect argument
            // throws when its collection is read.
            return (ShapeAspect.ShapeRepresentations == null)
                ? false
                : ShapeAspect.ShapeRepresentations.Contains(this);
        }
    }
}
