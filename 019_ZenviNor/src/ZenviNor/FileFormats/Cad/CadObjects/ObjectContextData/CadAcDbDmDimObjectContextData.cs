using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents AcDbDmDimObjectContextData class object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CadAcDbDmDimObjectContextData : CadAcDbDimensionObjectContextData
    {
        /// <summary>
        /// Backing field for ChordPoint.
        /// </summary>
        private Cad3DPoint DefiningPoint;
        /// <summary>
        /// Backing field for LeaderPoint, which is a point and not a scalar.
        /// </summary>
        private Cad3DPoint frLeaderLength;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbDmDimObjectContextData" /> class.
        /// </summary>
        public CadAcDbDmDimObjectContextData()
            : base()
        {
            // The type name is registered first, then both points are created, so neither reads as
            // null on a fresh object.
            SetObject(CadObjectTypeName.ACDB_DMDIMOBJECTCONTEXTDATA_CLASS);
            ChordPoint = new Cad3DPoint();
            LeaderPoint = new Cad3DPoint();
        }
        /// <summary>
        /// Gets the defining point11.
        /// </summary>
        /// <value>
        /// The defining point11.
        /// </value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad011, 
            CadEntityAttribute.Cad021, 
            CadEntityAttribute.Cad031,
            CadParameterType.Optional, 
            "AcDbDiametricDimensionObjectContextData", 
            false)]
        internal Cad3DPoint ChordPoint 
        {
            // This point uses codes 11, 21 and 31 under the
            // AcDbDiametricDimensionObjectContextData marker.
            get
            {
                return DefiningPoint;
            }
            set
            {
                DefiningPoint = value;
            }
        }

        /// <summary>
        /// Gets the fr leader length12.
        /// </summary>
        /// <value>
        /// The fr leader length12.
        /// </value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad012, 
            CadEntityAttribute.Cad022, 
            CadEntityAttribute.Cad032,
            CadParameterType.Optional, 
            "AcDbDiametricDimensionObjectContextData", 
            false)]
        internal Cad3DPoint LeaderPoint 
        {
            // This point uses codes 12, 22 and 32 under the same diametric marker.
            get
            {
                return frLeaderLength;
            }
            set
            {
                frLeaderLength = value;
            }
        }


        /// <summary>
        /// Gets object type code.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            // This must match the ACDB_DMDIMOBJECTCONTEXTDATA_CLASS name passed to SetObject in
            // the constructor.
            return AcDbObjectType.ACDB_DMDIMOBJECTCONTEXTDATA_CLASS;
        }
    }
}
