using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents AcDbFcfObjectContextData class object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CadAcDbFcfObjectContextData : CadAcDbAnnotScaleObjectContextData
    {
        /// <summary>
        /// Backing field for FeatureControlPoint.
        /// </summary>
        private Cad3DPoint DefiningPoint;
        /// <summary>
        /// Backing field for FeatureControlLeader.
        /// </summary>
        private Cad3DPoint textLocation;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbFcfObjectContextData" /> class.
        /// </summary>
        public CadAcDbFcfObjectContextData()
            :base()
        {
            // This class inherits from the annotation-scale base, not the dimension base, so it
            // has no text or flag members.
            SetObject(CadObjectTypeName.ACDB_FCFOBJECTCONTEXTDATA_CLASS);
            FeatureControlPoint = new Cad3DPoint();
            FeatureControlLeader = new Cad3DPoint();
        }
        /// <summary>
        /// Gets the defining point10.
        /// </summary>
        /// <value>
        /// The defining point10.
        /// </value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad010, 
            CadEntityAttribute.Cad020, 
            CadEntityAttribute.Cad030,
            CadParameterType.Optional, 
            "AcDbAnnotScaleObjectContextData", 
            false)]
        internal Cad3DPoint FeatureControlPoint 
        {
            // Codes 10, 20 and 30, under the AcDbAnnotScaleObjectContextData marker.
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
        /// Gets the text location11.
        /// </summary>
        /// <value>
        /// The text location11.
        /// </value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad011, 
            CadEntityAttribute.Cad021, 
            CadEntityAttribute.Cad031,
            CadParameterType.Optional, 
            "AcDbAnnotScaleObjectContextData", 
            false)]
        internal Cad3DPoint FeatureControlLeader 
        {
            // Codes 11, 21 and 31, under the same marker.
            get
            {
                return textLocation;
            }
            set
            {
                textLocation = value;
            }
        }


        /// <summary>
        /// Gets object type code.
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            // This must match the ACDB_FCFOBJECTCONTEXTDATA_CLASS name passed to SetObject in the
            // constructor.
            return AcDbObjectType.ACDB_FCFOBJECTCONTEXTDATA_CLASS;
        }
    }
}
