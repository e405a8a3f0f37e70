using ZenviNor.FileFormats.Ifc;
using IfcInterface = global::ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    //<summary>Conversion of the local engineering coordinate system into a map coordinate reference system.</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMapConversion : IfcCoordinateOperation
    {
        #region Fields
        private Types.IfcLengthMeasure eastings;
        private Types.IfcLengthMeasure northings;
        private Types.IfcLengthMeasure orthogonalHeight;
        private Types.IfcReal xAxisAbscissa;
        private Types.IfcReal xAxisOrdinate;
        private Types.IfcReal scale;
        #endregion
        #region Properties
        /// <summary>Location along the easting of the target coordinate reference system.</summary>
        [EntityAttribute]
        public Types.IfcLengthMeasure Eastings 
        { 
            get 
            {
                return eastings; 
            } 
            set
            {
                eastings = value; 
            } 
        }
        /// <summary>Location along the northing of the target coordinate reference system.</summary>
        [EntityAttribute]
        public Types.IfcLengthMeasure Northings 
        { 
            get 
            {
                return northings; 
            } 
            set
            {
                northings = value; 
            } 
        }
        /// <summary>Orthogonal height relative to the vertical datum of the target coordinate reference system.</summary>
        [EntityAttribute]
        public Types.IfcLengthMeasure OrthogonalHeight 
        { 
            get 
            {
                return orthogonalHeight; 
            } 
            set
            {
                orthogonalHeight = value; 
            } 
        }
        /// <summary>Abscissa of the x axis in the target coordinate reference system.</summary>
        [EntityAttribute]
        public Types.IfcReal XAxisAbscissa 
        { 
            get 
            {
                return xAxisAbscissa; 
            } 
            set
            {
                xAxisAbscissa = value; 
            } 
        }
        /// <summary>Ordinate of the x axis in the target coordinate reference system.</summary>
        [EntityAttribute]
        public Types.IfcReal XAxisOrdinate 
        { 
            get 
            {
                return xAxisOrdinate; 
            } 
            set
            {
                xAxisOrdinate = value; 
            } 
        }
        /// <summary>Scale factor applied by the conversion.</summary>
        [EntityAttribute]
        public Types.IfcReal Scale 
        { 
            get 
            {
                return scale; 
            } 
            set
            {
                scale = value; 
            } 
        }
        #endregion
    }
}
