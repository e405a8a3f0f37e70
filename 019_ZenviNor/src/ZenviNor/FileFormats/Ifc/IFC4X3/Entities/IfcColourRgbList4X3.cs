namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>
    /// An IfcColourRgbList defines a list of colour definitions by RGB colour triples, that can be used to represent a list of colours.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcColourRgbList4X3 : IfcPresentationItem4X3
    {
        private IfcCollection2D<Types.IfcNormalisedRatioMeasure4X3> _ColourList;

        /// <summary>
        /// A list of colour definitions each of which is a list of the three RGB values (red, green, blue) with the valid range from 0 to 1.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3))]
        public IfcCollection2D<ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3> ColourList { get { return this._ColourList; } set { this._ColourList = value; } }
    }
}
