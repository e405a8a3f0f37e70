namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// Entity representation of IFC documentation 'IfcColumnType'.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcColumnType4
        : IfcBuildingElementType4
    {
        private Types.IfcColumnTypeEnum4? predefinedType;

        /// <summary>
        /// Gets or sets the 'PredefinedType' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcColumnTypeEnum4? PredefinedType 
        { 
            get
            {
                return this.predefinedType;
            }
            set
            {
                this.predefinedType = value;
            }
        }
    }
}
