using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Cad.CadTables
{
    /// <summary>
    /// Represents UCS entry from UCS table
    /// </summary>
    [ComVisible(false)]
    public class CadUcsTableObject : CadOwnedObjectBase
    {
        #region Variables
        private string _name;

        private short _standardFlag;

        /// <summary>
        /// Point group codes step by ten from x to z. The origin is 10/20/30, the X direction
        /// 11/21/31, the Y direction 12/22/32 and the orthographic origin 13/23/33.
        /// </summary>
        private Cad3DPoint _origin;

        private Cad3DPoint _directionX;

        private Cad3DPoint _directionY;

        /// <summary>
        /// Nullable so that a record without the optional group 79 reads as absent rather than
        /// zero.
        /// </summary>
        private short? _orthographicTypeDisplay;

        private double _elevation;

        /// <summary>
        /// Kept as a string (group 346, optional) and null when the record has none.
        /// </summary>
        private string _baseUCSHandle;

        /// <summary>
        /// NamedUCSHandle and OrthographicViewType carry no group-code attribute, unlike the other
        /// fields here.
        /// </summary>
        private string _namedUCSHandle;

        private short _othoViewType;

        /// <summary>
        /// Group 71 is optional and null means absent. OrthographicViewType, by contrast, is a
        /// plain short that defaults to zero.
        /// </summary>
        private short? _orthoType;

        private Cad3DPoint _orthoTypeOrigin;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadUcsTableObject" /> class.
        /// </summary>
        public CadUcsTableObject()
        {
            // All four points are created up front, including the optional orthographic origin.
            // None of them is null on a new record until a caller assigns null.
            Origin = new Cad3DPoint();
            DirectionX = new Cad3DPoint();
            DirectionY = new Cad3DPoint();
            OrthographicTypeOrigin = new Cad3DPoint();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [CadString(CadEntityAttribute.Cad002, CadParameterType.MustHave, "AcDbUCSTableRecord")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the standard flag values.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbUCSTableRecord")]
        public short StandardFlagValues
        {
            get { return _standardFlag; }
            set { _standardFlag = value; }
        }

        /// <summary>
        /// Gets or sets the origin.
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, CadParameterType.MustHave, "AcDbUCSTableRecord", false)]
        public Cad3DPoint Origin
        {
            get { return _origin; }
            set { _origin = value; }
        }

        /// <summary>
        /// Gets or sets the direction x.
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadParameterType.MustHave, "AcDbUCSTableRecord", false)]
        public Cad3DPoint DirectionX
        {
            get { return _directionX; }
            set { _directionX = value; }
        }

        /// <summary>
        /// Gets or sets the direction y.
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, CadParameterType.MustHave, "AcDbUCSTableRecord", false)]
        public Cad3DPoint DirectionY
        {
            get { return _directionY; }
            set { _directionY = value; }
        }

        /// <summary>
        /// Gets or sets the 79 code value of the UCS record.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad079, CadParameterType.Optional, "AcDbUCSTableRecord")]
        internal short? OrthographicTypeDisplay
        {
            get { return _orthographicTypeDisplay; }
            set { _orthographicTypeDisplay = value; }
        }

        /// <summary>
        /// Gets or sets the elevation.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad146, CadParameterType.MustHave, "AcDbUCSTableRecord")]
        public double Elevation
        {
            get { return _elevation; }
            set { _elevation = value; }
        }

        /// <summary>
        /// Gets or sets the base ucs handle.
        /// </summary>
        [CadString(CadEntityAttribute.Cad346, CadParameterType.Optional, "AcDbUCSTableRecord")]
        public string BaseUCSHandle
        {
            get { return _baseUCSHandle; }
            set { _baseUCSHandle = value; }
        }

        /// <summary>
        /// Gets or sets the named ucs handle.
        /// </summary>
        public string NamedUCSHandle
        {
            get { return _namedUCSHandle; }
            set { _namedUCSHandle = value; }
        }

        /// <summary>
        /// Gets or sets the type of the otho view.
        /// </summary>
        public short OrthographicViewType
        {
            get { return _othoViewType; }
            set { _othoViewType = value; }
        }
        /// <summary>
        /// Gets or sets the type of the orthographic.
        /// </summary>
        /// <value>
        /// The type of the orthographic.
        /// </value>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.Optional, "AcDbUCSTableRecord")]
        public short? OrthographicType
        {
            get { return _orthoType; }
            set { _orthoType = value; }
        }

        /// <summary>
        /// Gets or sets the ortho type origin.
        /// </summary>
        [Cad3DPointAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, CadParameterType.Optional, "AcDbUCSTableRecord", false)]
        public Cad3DPoint OrthographicTypeOrigin
        {
            get { return _orthoTypeOrigin; }
            set { _orthoTypeOrigin = value; }
        }

        #endregion
        /// <summary>
        /// Tags every UCS entry with the UCS object type, whatever its fields hold.
        /// </summary>
        internal override AcDbObjectType GetDwgObjectType()
        {
            return AcDbObjectType.UCS;
        }

        /// <summary>
        /// Passing this from the subclass lets the compiler pick the visitor's overload for
        /// CadUcsTableObject, where one exists, instead of a base-type overload.
        /// </summary>
        internal override void Accept(ICadEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
