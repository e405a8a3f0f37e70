namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// Entity representation of IFC documentation 'IfcCoilType'.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcCoilType4
        : IfcEnergyConversionDeviceType4
    {
        private Types.IfcCoilTypeEnum4? predefinedType;

        /// <summary>
        /// Gets or sets the 'PredefinedType' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcCoilTypeEnum4? PredefinedType 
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
