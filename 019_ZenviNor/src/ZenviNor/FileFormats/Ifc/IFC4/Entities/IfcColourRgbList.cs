namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Step.Attributes;

    /// <summary>
    /// An ordered collection of RGB colour definitions.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcColourRgbList : IfcPresentationItem
    {
        private IfcCollection2D<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure> _colourList;

        /// <summary>
        /// A 2 dimensional list of colour coordinates defining RGB colours by specifying the intensity of colour.
        /// </summary>
        [StepAttribute]
        [InverseAttribute(PossibleType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure))]
        public IfcCollection2D<global::ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure> ColourList
        {
            get
            {
                return this._colourList;
            }

            set
            {
                this._colourList = value;
            }
        }
    }
}
