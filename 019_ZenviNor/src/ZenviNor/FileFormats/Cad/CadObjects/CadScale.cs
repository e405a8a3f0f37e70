using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadObjects
{
    /// <summary>
    ///  AutoCAD Architecture 2007 introduces support for variable scale in the Multi-Line Text (MText) object. The SCALE object serves as a table for multiple unique scales, and the SCALECTXOBJECTCONTEXTDATA object points to the scale the MText object uses
    /// </summary>
    [ComVisible(false)]
    public class CadScale : CadBaseObject
    {
        private string m_Name;
        /// <summary>
        /// Nullable so that a flag missing from the file stays distinct from false.
        /// </summary>
        private bool? m_IsCurrent;
        /// <summary>
        /// short.MinValue marks the units code as unset, so a stored short.MinValue reads back as
        /// null and cannot be kept as a real code.
        /// </summary>
        private short m_UnitsCode = short.MinValue;
        /// <summary>
        /// NaN marks paper units as unset; the getter maps it to null, so a NaN assigned through
        /// the setter also reads back as null.
        /// </summary>
        private double m_PaperUnits = double.NaN;
        /// <summary>
        /// NaN marks drawing units as unset, the same way as paper units.
        /// </summary>
        private double m_DrawingUnits = double.NaN;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadScale"/> class.
        /// </summary>
        public CadScale()
            : base()
        {
            // The object type is set at construction so each new instance is tagged as SCALE
            // before any values are filled in.
            ObjectType = CadConsts.CadObjectTypeName.SCALE;
        }

        /// <summary>
        ///  Scale Name
        /// </summary>
        [CadString(CadEntityAttribute.Cad300, CadParameterType.Optional, "AcDbScale")]
        internal string ScaleName
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// Paper units
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad140, CadParameterType.Optional, "AcDbScale")]
        internal double? PaperUnitsValue
        {
            get { return double.IsNaN(m_PaperUnits) ? (double?)null : m_PaperUnits; }
            // A null assignment stores NaN, keeping the unset marker in one place; for example,
            // setting null and then 2.5 reads back 2.5.
            set { m_PaperUnits = value.GetValueOrDefault(double.NaN); }
        }

        /// <summary>
        /// Drawing units
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad141, CadParameterType.Optional, "AcDbScale")]
        internal double? DrawingUnitsValue
        {
            get { return double.IsNaN(m_DrawingUnits) ? (double?)null : m_DrawingUnits; }
            set { m_DrawingUnits = value.GetValueOrDefault(double.NaN); }
        }

        /// <summary>
        /// Is current scale
        /// </summary>
        [CadBool(CadEntityAttribute.Cad290, CadParameterType.Optional, "AcDbScale")]
        internal bool? IsCurrentFlag
        {
            get { return m_IsCurrent; }
            set { m_IsCurrent = value; }
        }

        /// <summary>
        /// Unknown
        /// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.Optional, "AcDbScale")]
        internal short? UnitsCode
        {
            get { return m_UnitsCode == short.MinValue ? (short?)null : m_UnitsCode; }
            // A null assignment stores the short.MinValue marker, so the getter returns null
            // again.
            set { m_UnitsCode = value.GetValueOrDefault(short.MinValue); }
        }


        /// <summary>
        /// Scale name
        /// </summary>
        public string Name => ScaleName;

        /// <summary>
        /// Paper units
        /// </summary>
        public double? PaperUnits => PaperUnitsValue;

        /// <summary>
        /// Drawing units
        /// </summary>
        public double? DrawingUnits => DrawingUnitsValue;

        /// <summary>
        /// Gets a value indicating whether is current
        /// </summary>
        public bool? IsCurrent => IsCurrentFlag;

        /// <summary>
        /// Gets AcDb object type
        /// </summary>
        internal override AcDbObjectType GetObjectType()
        {
            return AcDbObjectType.SCALE;
        }

        /// <summary>
        /// Double dispatch: the visitor's SCALE-specific overload is chosen by the static type of
        /// this.
        /// </summary>
        internal override void Accept(ICadEntityVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
