using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents the AcDbRadDimLrgObjectContextData in dwg format.
    /// </summary>
    /// <seealso cref="CadAcDbDimensionObjectContextData" />
    [ComVisible(false)]
    public class CadAcDbRadDimLrgObjectContextData : CadAcDbDimensionObjectContextData
    {
        #region Fields

        /// <summary>
        /// All three points are created in the constructor and are not null until replaced through
        /// a setter.
        /// </summary>
        private Cad3DPoint dimensionPoint;
        private Cad3DPoint chordPoint;
        private Cad3DPoint leaderPoint;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbRadDimLrgObjectContextData" /> class.
        /// </summary>
        public CadAcDbRadDimLrgObjectContextData()
        {
            // The class name constant here spells RADIM, and it is the same spelling as the kind
            // returned by GetObjectType; both must change together.
            classname = CadObjectTypeName.ACDB_RADIMLRGOBJECTCONTEXTDATA_CLASS;
            dimensionPoint = new Cad3DPoint();
            chordPoint = new Cad3DPoint();
            leaderPoint = new Cad3DPoint();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the dimension point of the value.
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadParameterType.Optional, "AcDbRadialDimensionObjectContextData", false)]
        internal Cad3DPoint DimensionPoint
        {
            get => dimensionPoint;
            set => dimensionPoint = value;
        }

        /// <summary>
        /// Gets or sets the chord point of the value.
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, CadParameterType.Optional, "AcDbRadialDimensionLargeObjectContextData", false)]
        internal Cad3DPoint ChordPoint
        {
            get => chordPoint;
            set => chordPoint = value;
        }

        /// <summary>
        /// Gets or sets the leader point of the value.
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, CadParameterType.Optional, "AcDbRadialDimensionLargeObjectContextData", false)]
        internal Cad3DPoint LeaderPoint
        {
            get => leaderPoint;
            set => leaderPoint = value;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <returns>Type of the object</returns>
        internal override AcDbObjectType GetObjectType()
        {
            // Must agree with the class name set in the constructor, so that reading and writing
            // pick the same record kind.
            return AcDbObjectType.ACDB_RADIMLRGOBJECTCONTEXTDATA_CLASS;
        }

        #endregion
    }
}
