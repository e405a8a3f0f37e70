using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// IFC Entity: IfcPresentationStyle
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcPresentationStyle4X3 : IfcEntityBase, IPresentationStyle, IIfcEntity, IDrawingEntity
    {
        IfcLabel4X3 name;

        /// <summary>
        /// IFC Attribute: Name.
        /// </summary>
        [EntityAttribute]
        public IfcLabel4X3 Name { get => this.name; set => this.name = value; }
    }
}
