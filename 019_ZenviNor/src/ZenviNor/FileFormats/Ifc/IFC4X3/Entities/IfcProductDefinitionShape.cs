using IfcProductRepresentationSelect = ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcProductRepresentationSelect;
using System;
using System.Linq;
using ZenviNor;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from IFC4X3: An IfcProductDefinitionShape is a relationship class , which assigns representations to products. It is usually part of a product definition; by that the product and its shape representation(s) can be clearly separated.
    /// NOTE: Each product may have more than one shape representation. For example only, one shape could be used to exchange the 3D body shape of building element, the second to exchange the footprint shape of that building element.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcProductDefinitionShape : IfcProductRepresentation
    {
        /// <summary>
        /// True only when the product's Representation is this very object, as judged by Equals; a
        /// product with no representation never matches.
        /// </summary>
        private bool IsRepresentationOf(IfcProduct product)
        {
            // The null check comes first so that Equals is never called on a missing
            // representation.
            return ((((((product.Representation)) != null)) && ((((product.Representation)).Equals(this)))));
        }
        /// <summary>
        /// Tells whether a shape aspect names this object as the product definition shape it
        /// belongs to.
        /// </summary>
        private bool IsShapeAspectOf(IfcShapeAspect aspect)
        {
            // An aspect with no PartOfProductDefinitionShape yields false rather than throwing.
            return ((((((aspect.PartOfProductDefinitionShape)) != null)) && ((((aspect.PartOfProductDefinitionShape)).Equals(this)))));
        }
    }
}
