using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents AcDbAngDimObjectContextData class object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CadAcDbAngDimObjectContextData : CadAcDbDimensionObjectContextData
    {
        /// <summary>
        /// Backing field for AngularPoint. The constructor sets it, so it is non-null until a
        /// caller assigns null.
        /// </summary>
        private Cad3DPoint DefiningPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbAngDimObjectContextData" /> class.
        /// </summary>
        public CadAcDbAngDimObjectContextData()
            : base()
        {
            // SetObject runs before the point is assigned. The base dimension constructor only
            // creates the 2D text position and never registers a type name, so this call supplies
            // it.
            SetObject(CadObjectTypeName.ACDB_ANGDIMOBJECTCONTEXTDATA_CLASS);
            // Each instance gets a fresh point, so the defining point is never shared between
            // objects.
            AngularPoint = new Cad3DPoint();
        }
        /// <summary>
        /// Gets the defining point14.
        /// </summary>
        /// <value>
        /// The defining point14.
        /// </value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad011,
            CadEntityAttribute.Cad021, 
            CadEntityAttribute.Cad031,
            CadParameterType.Optional, 
            "AcDbAngularDimensionObjectContextData", 
            false)]
        internal Cad3DPoint AngularPoint 
        {
            // This point uses codes 11, 21 and 31, the same codes as the aligned variant, but
            // under the AcDbAngularDimensionObjectContextData marker.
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
        /// Gets object type code.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            // This must stay paired with the ACDB_ANGDIMOBJECTCONTEXTDATA_CLASS name passed to
            // SetObject in the constructor.
            return AcDbObjectType.ACDB_ANGDIMOBJECTCONTEXTDATA_CLASS;
        }
    }
}
