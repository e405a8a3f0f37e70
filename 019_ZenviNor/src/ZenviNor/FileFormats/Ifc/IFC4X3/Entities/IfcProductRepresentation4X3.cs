using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IFC Entity: IfcProductRepresentation
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcProductRepresentation4X3 : IfcEntityBase, IIfcItemHolder, IIfcEntity, IDrawingEntity
    {
        IfcLabel4X3 name;
        IfcText4X3 description;
        IfcCollection<IfcRepresentation4X3> representations;

        IfcCollection<ILinkedItems> IIfcItemHolder.GetItems() => this.Representations.Select<ILinkedItems>(x => x);

        /// <summary>
        /// IFC Attribute: Name.
        /// </summary>
        [EntityAttribute]
        public IfcLabel4X3 Name { get => this.name; set => this.name = value; }

        /// <summary>
        /// IFC Attribute: Description.
        /// </summary>
        [EntityAttribute]
        public IfcText4X3 Description { get => this.description; set => this.description = value; }

        /// <summary>
        /// IFC Attribute: Representations.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcRepresentation4X3))]
        public IfcCollection<IfcRepresentation4X3> Representations { get => this.representations; set => this.representations = value; }
    }
}
