using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
using System.Linq;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IFC Entity: IfcPresentationLayerAssignment
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcPresentationLayerAssignment4X3 : IfcEntityBase, IIfcNamedEntity, IIfcEntity, IDrawingEntity
    {
        IfcLabel4X3 name;
        IfcText4X3 description;
        IfcCollection<IfcLayeredItem4X3> assignedItems;
        IfcIdentifier4X3 identifier;

        string IIfcNamedEntity.GetGlobalId() => this.Name != null ? this.Name.Value : null;

        IfcCollection<IIfcSelect> IIfcNamedEntity.GetAssignedItems() => this.AssignedItems.Select<IIfcSelect>(x => x);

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
        /// IFC Attribute: AssignedItems.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcLayeredItem4X3))]
        public IfcCollection<IfcLayeredItem4X3> AssignedItems { get => this.assignedItems; set => this.assignedItems = value; }

        /// <summary>
        /// IFC Attribute: Identifier.
        /// </summary>
        [EntityAttribute]
        public IfcIdentifier4X3 Identifier { get => this.identifier; set => this.identifier = value; }
    }
}
