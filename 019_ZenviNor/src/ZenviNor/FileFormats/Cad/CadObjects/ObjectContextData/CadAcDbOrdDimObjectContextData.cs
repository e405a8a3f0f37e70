using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData
{
    /// <summary>
    /// Represents the AcDbOrdDimObjectContextData in dwg format.
    /// </summary>
    /// <seealso cref="CadAcDbDimensionObjectContextData" />
    [ComVisible(false)]
    public class CadAcDbOrdDimObjectContextData : CadAcDbDimensionObjectContextData
    {
        #region Fields

        /// <summary>
        /// Both points are created in the constructor, so they are never null until replaced
        /// through a setter.
        /// </summary>
        private Cad3DPoint extensionPoint;
        private Cad3DPoint definitionPoint;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbOrdDimObjectContextData" /> class.
        /// </summary>
        public CadAcDbOrdDimObjectContextData()
        {
            // Sets the class name under which this record is written; it must stay in step with
            // the kind returned by GetObjectType.
            classname = CadObjectTypeName.ACDB_ORDDIMOBJECTCONTEXTDATA_CLASS;
            extensionPoint = new Cad3DPoint();
            definitionPoint = new Cad3DPoint();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the extension point of the value.
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadParameterType.Optional, "AcDbOrdinateDimensionObjectContextData", false)]
        internal Cad3DPoint ExtensionPoint
        {
            get => extensionPoint;
            set => extensionPoint = value;
        }

        /// <summary>
        /// Gets or sets the definition point of the value.
        /// </summary>
        [Cad3DPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, CadParameterType.Optional, "AcDbOrdinateDimensionObjectContextData", false)]
        internal Cad3DPoint DefinitionPoint
        {
            get => definitionPoint;
            set => definitionPoint = value;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <returns>Type of the object</returns>
        internal override AcDbObjectType GetObjectType()
        {
            // This override supplies no Accept method of its own, so a visitor reaches this object
            // only through the base class.
            return AcDbObjectType.ACDB_ORDDIMOBJECTCONTEXTDATA_CLASS;
        }

        #endregion
    }
}
