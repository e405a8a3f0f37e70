using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents AcDbAlDimObjectContextData class object.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CadAcDbAlDimObjectContextData:CadAcDbDimensionObjectContextData
    {
        /// <summary>
        /// Backing field for AlignedPoint. The constructor sets it, so it is non-null until a
        /// caller assigns null.
        /// </summary>
        private Cad3DPoint DefiningPoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbAlDimObjectContextData" /> class.
        /// </summary>
        public CadAcDbAlDimObjectContextData()
            :base()
        {
            // The type name is registered first, and the point is created after it. A new instance
            // reads AlignedPoint as the origin rather than null.
            SetObject(CadObjectTypeName.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS);
            // Each instance gets its own point object, so changing one object's point never
            // changes another's.
            AlignedPoint = new Cad3DPoint();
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
            "AcDbAlignedDimensionObjectContextData", 
            false)]
        internal Cad3DPoint AlignedPoint 
        {
            // The attribute on this property maps it to codes 11, 21 and 31 under the
            // AcDbAlignedDimensionObjectContextData subclass marker. Renaming the property does
            // not change the file layout.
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
            // This must match the class name given to SetObject in the constructor, or the object
            // is reported as a different type from the one it was registered as.
            return AcDbObjectType.ACDB_ALDIMOBJECTCONTEXTDATA_CLASS;
        }
    
    }
}
