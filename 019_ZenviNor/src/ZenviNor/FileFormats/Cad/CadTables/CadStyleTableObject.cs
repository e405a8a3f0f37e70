using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadTables
{
    /// <summary>
    /// Represents Style Entry from Style table
    /// </summary>
    [ComVisible(false)]
    public class CadStyleTableObject : CadOwnedObjectBase
    {
        #region Variables
        /// <summary>
        /// Only the big font name (group 4) is marked optional; the other fields here are
        /// must-have. Unset fields keep their language defaults: null strings and zero numbers.
        /// </summary>
        private string _bigFontName;
        /// <summary>
        /// Fixed height (group 40) and last height (group 42) are stored apart, and neither is
        /// derived from the other.
        /// </summary>
        private double _fixHeight;
        private double _lastHeight;
        private double _obliqueAngle;
        /// <summary>
        /// Backs PrimaryFontName (group 3). The style's own name is held in _name (group 2).
        /// </summary>
        private string _fileName1;
        /// <summary>
        /// The two flags are separate shorts, groups 70 and 71. Nothing here checks which bits are
        /// set.
        /// </summary>
        private short _styleFlag;
        private string _name;
        private short _textGenFlag;
        private double _width;

        /// <summary>
        /// Gets or sets big font name
        /// </summary>
        [CadString(CadEntityAttribute.Cad004, CadParameterType.Optional, "AcDbTextStyleTableRecord")]
        public string BigFontName
        {
            get { return _bigFontName; }
            set { _bigFontName = value; }
        }

        /// <summary>
        /// Gets or sets the fixed height.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.MustHave, "AcDbTextStyleTableRecord")]
        public double FixedHeight
        {
            get { return _fixHeight; }
            set { _fixHeight = value; }
        }

        /// <summary>
        /// Gets or sets the last height.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad042, CadParameterType.MustHave, "AcDbTextStyleTableRecord")]
        public double LastHeight
        {
            get { return _lastHeight; }
            set { _lastHeight = value; }
        }

        /// <summary>
        /// Gets or sets the oblique angle.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad050, CadParameterType.MustHave, "AcDbTextStyleTableRecord")]
        public double ObliqueAngle
        {
            get { return _obliqueAngle; }
            set { _obliqueAngle = value; }
        }

        /// <summary>
        /// Gets or sets the primary font file name.
        /// </summary>
        [CadString(CadEntityAttribute.Cad003, CadParameterType.MustHave, "AcDbTextStyleTableRecord")]
        public string PrimaryFontName
        {
            get { return _fileName1; }
            set { _fileName1 = value; }
        }

        /// <summary>
        /// Gets or sets the style flag.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbTextStyleTableRecord")]
        public short StyleFlag
        {
            get { return _styleFlag; }
            set { _styleFlag = value; }
        }

        /// <summary>
        /// Gets or sets the name of the style.
        /// </summary>
        [CadString(CadEntityAttribute.Cad002, CadParameterType.MustHave, "AcDbTextStyleTableRecord")]
        public string StyleName
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the text generation flag.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.MustHave, "AcDbTextStyleTableRecord")]
        public short TextGenerationFlag
        {
            get { return _textGenFlag; }
            set { _textGenFlag = value; }
        }

        /// <summary>
        /// Gets or sets the width factor.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.MustHave, "AcDbTextStyleTableRecord")]
        public double WidthFactor
        {
            get { return _width; }
            set { _width = value; }
        }

        #endregion


        /// <summary>
        /// Tags every text style entry with the STYLE object type, whatever its fields hold.
        /// </summary>
        internal override AcDbObjectType GetDwgObjectType()
        {
            return AcDbObjectType.STYLE;
        }
    }
}
