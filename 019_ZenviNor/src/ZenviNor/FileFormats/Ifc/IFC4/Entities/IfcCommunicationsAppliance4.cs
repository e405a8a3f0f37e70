namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// Entity representation of IFC documentation 'IfcCommunicationsAppliance'.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcCommunicationsAppliance4
        : IfcFlowTerminal4
    {
        private Types.IfcCommunicationsApplianceTypeEnum4? predefinedType;

        /// <summary>
        /// Gets or sets the 'PredefinedType' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcCommunicationsApplianceTypeEnum4? PredefinedType 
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
