using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents the AcDbRadDimObjectContextData in dwg format.
    /// </summary>
    /// <seealso cref="CadAcDbDimensionObjectContextData" />
    [ComVisible(false)]
    public class CadAcDbRadDimObjectContextData : CadAcDbDimensionObjectContextData
    {
        #region Fields

        /// <summary>
        /// This is the only field this class adds; the rest of the dimension placement comes from
        /// CadAcDbDimensionObjectContextData.
        /// </summary>
        private Cad3DPoint textPosition2;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbRadDimObjectContextData" /> class.
        /// </summary>
        public CadAcDbRadDimObjectContextData()
        {
            // Sets the record's class name; GetObjectType returns the matching RADIM kind, and the
            // two must change together.
            classname = CadObjectTypeName.ACDB_RADIMOBJECTCONTEXTDATA_CLASS;
            textPosition2 = new Cad3DPoint();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the second text position of the value.
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadParameterType.Optional, "AcDbRadialDimensionObjectContextData", false)]
        internal Cad3DPoint TextPosition2
        {
            get => textPosition2;
            set => textPosition2 = value;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <returns>Type of the object</returns>
        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.ACDB_RADIMOBJECTCONTEXTDATA_CLASS;
        }

        #endregion
    }
}
