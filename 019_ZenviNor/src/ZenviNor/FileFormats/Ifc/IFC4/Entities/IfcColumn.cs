namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Step.Attributes;

    /// <summary>
    /// A column is a vertical load-bearing and load-transferring framing member which receives floor loads from beams.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcColumn : IfcBuildingElement
    {
        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcColumnTypeEnum? _predefinedType;

        /// <summary>
        /// Identifies the predefined types of a column from which the type required may be set.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcColumnTypeEnum? PredefinedType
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
