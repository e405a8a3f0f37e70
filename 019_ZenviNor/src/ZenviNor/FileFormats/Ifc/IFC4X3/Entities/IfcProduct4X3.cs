using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IFC Entity: IfcProduct
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcProduct4X3 : IfcObject4X3, IIfcContainer, IPlacedProduct, IIfcNamed, IIfcRelatable, IIfcEntity, IDrawingEntity
    {
        IfcObjectPlacement4X3 objectPlacement;
        IfcProductRepresentation4X3 representation;

        IIfcItemHolder IIfcContainer.GetGeometry() => this.Representation;

        IPlacementHolder IIfcContainer.GetPlacement() => this.ObjectPlacement;

        /// <summary>
        /// IFC Attribute: ObjectPlacement.
        /// </summary>
        [EntityAttribute]
        public IfcObjectPlacement4X3 ObjectPlacement { get => this.objectPlacement; set => this.objectPlacement = value; }

        /// <summary>
        /// IFC Attribute: Representation.
        /// </summary>
        [EntityAttribute]
        public IfcProductRepresentation4X3 Representation { get => this.representation; set => this.representation = value; }

        private bool IsRelatingProductOf(IfcRelAssignsToProduct4X3 x) => x.RelatingProduct != null && x.RelatingProduct.Equals(this);

        private bool IsPositionedBy(IfcRelPositions4X3 x) => x.RelatedProducts != null && x.RelatedProducts.Contains(this);

        private bool IsReferencedIn(IfcRelReferencedInSpatialStructure4X3 x) => x.RelatedElements != null && x.RelatedElements.Select<object>(i => i.Value).Contains(this);
    }
}
