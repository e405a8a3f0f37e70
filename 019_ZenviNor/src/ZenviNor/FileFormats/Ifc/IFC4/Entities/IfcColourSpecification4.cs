namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// Entity representation of IFC documentation 'IfcColourSpecification'.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcColourSpecification4
        : IfcPresentationItem4, IColourSpecificationItem, IDefinedEntity, IIfcEntity, IDrawingEntity
    {
        private Types.IfcLabel4 name;

        /// <summary>
        /// Gets or sets the 'Name' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcLabel4 Name 
        { 
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
    }
}
