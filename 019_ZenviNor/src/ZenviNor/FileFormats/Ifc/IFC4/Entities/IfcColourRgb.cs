namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Step.Attributes;

    /// <summary>
    /// The intensity values of the three Cartesian colour axes which define the colour red, green and blue. The intensity values also range between 0.0 and 1.0.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcColourRgb : IfcColourSpecification, IColourSpecification
    {
        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure _red;

        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure _green;

        private global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure _blue;

        double IColourSpecification.Red
        {
            get
            {
                return this.Red.Value.Value;
            }
        }

        double IColourSpecification.Green
        {
            get
            {
                return this.Green.Value.Value;
            }
        }

        double IColourSpecification.Blue
        {
            get
            {
                return this.Blue.Value.Value;
            }
        }

        /// <summary>
        /// The intensity value of red, expressed as a ratio referenced to a maximum intensity value of 1.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure Red
        {
            get
            {
                return this._red;
            }

            set
            {
                this._red = value;
            }
        }

        /// <summary>
        /// The intensity value of green, expressed as a ratio referenced to a maximum intensity value of 1.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure Green
        {
            get
            {
                return this._green;
            }

            set
            {
                this._green = value;
            }
        }

        /// <summary>
        /// The intensity value of blue, expressed as a ratio referenced to a maximum intensity value of 1.
        /// </summary>
        [StepAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure Blue
        {
            get
            {
                return this._blue;
            }

            set
            {
                this._blue = value;
            }
        }
    }
}
