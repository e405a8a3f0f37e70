using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IFC Entity: IfcPreDefinedItem
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcPreDefinedItem4X3 : IfcPresentationItem4X3, INamedEntity, IDefinedEntity, IIfcEntity, IDrawingEntity
    {
        IfcLabel4X3 name;

        /// <summary>
        /// IFC Attribute: Name.
        /// </summary>
        [EntityAttribute]
        public IfcLabel4X3 Name { get => this.name; set => this.name = value; }
    }
}
