namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using System.CodeDom.Compiler;

    /// <summary>
    /// Entity representation of IFC documentation 'IfcColourRgb'.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcColourRgb4
        : IfcColourSpecification4, IIfcMeasure, IColourSpecificationItem, IDefinedEntity, IIfcEntity, IDrawingEntity
    {
        private Types.IfcNormalisedRatioMeasure4 red;
        private Types.IfcNormalisedRatioMeasure4 green;
        private Types.IfcNormalisedRatioMeasure4 blue;

        double IIfcMeasure.GetMagnitude()
        {
            return this.red.Value.Value;
        }
        
        double IIfcMeasure.GetScale()
        {
            return this.green.Value.Value;
        }
        
        double IIfcMeasure.GetBias()
        {
            return this.blue.Value.Value;
        }
        /// <summary>
        /// Gets or sets the 'Red' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcNormalisedRatioMeasure4 Red 
        { 
            get
            {
                return this.red;
            }
            set
            {
                this.red = value;
            }
        }
        /// <summary>
        /// Gets or sets the 'Green' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcNormalisedRatioMeasure4 Green 
        { 
            get
            {
                return this.green;
            }
            set
            {
                this.green = value;
            }
        }
        /// <summary>
        /// Gets or sets the 'Blue' field.
        /// </summary>
        [EntityAttributeAttribute()]
        public Types.IfcNormalisedRatioMeasure4 Blue 
        { 
            get
            {
                return this.blue;
            }
            set
            {
                this.blue = value;
            }
        }
    }
}
