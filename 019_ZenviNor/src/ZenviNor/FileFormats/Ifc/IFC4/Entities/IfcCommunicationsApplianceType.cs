namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Step.Attributes;

    /// <summary>
    /// An Ifc communications appliance type is a flow terminal type that provides communications links between sets of components.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCommunicationsApplianceType : IfcFlowTerminalType
    {
        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCommunicationsApplianceTypeEnum? _predefinedType;

        /// <summary>
        /// Identifies the predefined types of a communications appliance type from which the type required may be set.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCommunicationsApplianceTypeEnum? PredefinedType
        {
            get
            {
                return this._predefinedType;
            }

            set
            {
                this._predefinedType = value;
            }
        }
    }
}
