using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents the AcDbTextObjectContextData in dwg format.
    /// </summary>
    /// <seealso cref="CadAcDbAnnotScaleObjectContextData" />
    [ComVisible(false)]
    public class CadAcDbTextObjectContextData : CadAcDbAnnotScaleObjectContextData
    {
        #region Fields

        /// <summary>
        /// Text flags use group code 70 in the annotation scale section, the same code the
        /// multi-line text class uses for its context flag.
        /// </summary>
        private short textFlags;
        private double textHeight;
        /// <summary>
        /// Both locations are 2D points with no Z, unlike the 3D points of the multi-line text
        /// class; they are created in the constructor and are never null until replaced.
        /// </summary>
        private Cad2DPoint textLocation;
        private Cad2DPoint baseLocation;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbTextObjectContextData" /> class.
        /// </summary>
        public CadAcDbTextObjectContextData()
        {
            // Sets the class name that names this record when written; it must match the kind
            // returned by GetObjectType.
            classname = CadObjectTypeName.ACDB_TEXTOBJECTCONTEXTDATA_CLASS;
            textLocation = new Cad2DPoint();
            baseLocation = new Cad2DPoint();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the text flags of the value.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal short TextFlags
        {
            get => textFlags;
            set => textFlags = value;
        }

        /// <summary>
        /// Gets or sets the text height of the value.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad050, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData", HasDefaultValue = true)]
        internal double TextHeight
        {
            get => textHeight;
            set => textHeight = value;
        }

        /// <summary>
        /// Gets or sets the text location of the value.
        /// </summary>
        [Cad2DPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData")]
        internal Cad2DPoint TextLocation
        {
            get => textLocation;
            set => textLocation = value;
        }

        /// <summary>
        /// Gets or sets the base location of the value.
        /// </summary>
        [Cad2DPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadParameterType.Optional, "AcDbAnnotScaleObjectContextData")]
        internal Cad2DPoint BaseLocation
        {
            get => baseLocation;
            set => baseLocation = value;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <returns>Type of the object</returns>
        internal override AcDbObjectType GetObjectType()
        {
            // No Accept override is given here, so visiting this object uses the base class's
            // behaviour.
            return AcDbObjectType.ACDB_TEXTOBJECTCONTEXTDATA_CLASS;
        }

        #endregion
    }
}
