using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// A cartesian point is an 0 dimensional geometric primitive, used to define a location in a Cartesian coordinate system.
    ///
    /// HISTORY New entity in IFC Release 1.0 
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCartesianPoint : IfcPoint, wbz, wym, bzb, uui, IIfcEntity, IDrawingEntity
    {
        private IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure> coordinates;

        IfcCollection<double> wbz.__naefdb04def5af8feecc72673()
        {
            return Coordinates.Select<double>(item => item.Value);
        }

        // Coordinates
        /// <summary>
        /// A list of coordinates used to specify location in a Cartesian coordinate system
        /// </summary>		
        [zkb]
        [yzj(fsyq = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure))]
        public IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure> Coordinates
        {
            get
            {
                return coordinates;
            }

            set
            {
                coordinates = value; }
        }
    }

}
