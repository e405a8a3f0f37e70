namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Step.Attributes;

    /// <summary>
    /// An Ifc coil is an energy conversion device that occurs in the form of a tube or pipe that follows a sinuous path.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCoil : IfcEnergyConversionDevice
    {
        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoilTypeEnum? _predefinedType;

        /// <summary>
        /// Identifies the predefined types of a coil from which the type required may be set.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcCoilTypeEnum? PredefinedType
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
