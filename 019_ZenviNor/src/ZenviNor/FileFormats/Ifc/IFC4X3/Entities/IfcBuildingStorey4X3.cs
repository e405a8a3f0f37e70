namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary><p>EXPRESS: <em>ENTITY IfcBuildingStorey</em></p></summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBuildingStorey4X3 : IfcSpatialStructureElement4X3
    {
        /// <summary><p>EXPRESS: <em>Elevation</em></p></summary>
        /// <remarks><p>EXPRESS: <em>ATTRIBUTE Elevation : IfcLengthMeasure</em></p></remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 Elevation { get; set; }
    }
}
