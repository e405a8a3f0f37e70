namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// This entity is an abstract supertype of all colour defining entities.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcColourSpecification4X3 : IfcPresentationItem4X3, IColourSpecificationItem, IDefinedEntity, IIfcEntity, IDrawingEntity
    {
        private Types.IfcLabel4X3 _Name;

        /// <summary>
        /// An optional user defined name of the colour representation.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Name { get { return this._Name; } set { this._Name = value; } }
    }
}
