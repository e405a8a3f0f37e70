namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// Entity representation of IFC documentation 'IfcColourRgbList'.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcColourRgbList4
        : IfcPresentationItem4
    {
        private IfcCollection2D<Types.IfcNormalisedRatioMeasure4> colourList;

        /// <summary>
        /// Gets or sets the 'ColourList' field.
        /// </summary>
        [EntityAttributeAttribute()]
        [TypeReference(TargetType = typeof(Types.IfcNormalisedRatioMeasure4))]
        public IfcCollection2D<Types.IfcNormalisedRatioMeasure4> ColourList 
        { 
            get
            {
                return this.colourList;
            }
            set
            {
                this.colourList = value;
            }
        }
    }
}
