namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>
    /// A colour specified as an RGB triple.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcColourRgb4X3 : IfcColourSpecification4X3, IIfcMeasure, IColourSpecificationItem, IDefinedEntity, IIfcEntity, IDrawingEntity
    {
        private Types.IfcNormalisedRatioMeasure4X3 _Red;
        private Types.IfcNormalisedRatioMeasure4X3 _Green;
        private Types.IfcNormalisedRatioMeasure4X3 _Blue;

        double IIfcMeasure.GetMagnitude() => Red.Value.Value;

        double IIfcMeasure.GetScale() => Green.Value.Value;

        double IIfcMeasure.GetBias() => Blue.Value.Value;

        /// <summary>
        /// The normalised ratio for the red component. Valid range 0-1.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 Red { get { return this._Red; } set { this._Red = value; } }

        /// <summary>
        /// The normalised ratio for the green component. Valid range 0-1.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 Green { get { return this._Green; } set { this._Green = value; } }

        /// <summary>
        /// The normalised ratio for the blue component. Valid range 0-1.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 Blue { get { return this._Blue; } set { this._Blue = value; } }
    }
}
