namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Linq;

    /// <summary><p>EXPRESS: <em>ENTITY IfcCartesianPoint</em></p></summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcCartesianPoint4X3 : IfcPoint4X3, IValueSeries, IPointLike, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
        /// <summary><p>EXPRESS: <em>Coordinates</em></p></summary>
        /// <remarks><p>EXPRESS: <em>ATTRIBUTE Coordinates : LIST OF IfcLengthMeasure</em></p>
        /// </remarks>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3))]
        public IfcCollection<global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3> Coordinates { get; set; }

        IfcCollection<double> IValueSeries.GetValues()
        {
            return Coordinates.Select<double>(item => item.Value);
        }
    }
}
