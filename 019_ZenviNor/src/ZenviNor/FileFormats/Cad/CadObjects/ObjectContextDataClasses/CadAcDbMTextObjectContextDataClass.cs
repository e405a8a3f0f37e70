/*
 * Holds the optional fields of an MText object context data record, adding them to the version and
 * scale flag inherited from CadAcDbObjectContextData. Each internal property carries an attribute
 * that pairs it with a group code and the AcDbAnnotScaleObjectContextData subclass name. The
 * nullable properties are backed by non-nullable fields, and a sentinel stands for "unset": NaN
 * for doubles and short.MinValue for shorts. The constructor sets TypeName so that each instance
 * identifies its object kind.
 */
using ZenviNor.FileFormats.Cad.CadConsts;
using System.Runtime.InteropServices;


namespace ZenviNor.FileFormats.Cad.CadObjects.ObjectContextDataClasses
{
    /// <summary>
	/// Represents ACDB_MTEXTOBJECTCONTEXTDATA_CLASS entity.
	/// </summary>
    [ComVisible(false)]
    public class CadAcDbMTextObjectContextDataClass : CadAcDbObjectContextData
    {
        /// <summary>
        /// Gets or sets default mtext data
        /// </summary>
        [CadString(CadEntityAttribute.Cad340, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal string DefaultMTextData
        {
            // Returns the stored reference as is; unlike the numeric properties, a string needs no
            // sentinel because null already means unset.
            get { return defaultMTextData; }
            set { defaultMTextData = value; }
        }

        /// <summary>
        /// Starts as null, so DefaultMTextData reads null until something assigns it.
        /// </summary>
        private string defaultMTextData;

		/// <summary>
		/// Gets or sets is default contents 
		/// </summary>
        [CadShort(CadEntityAttribute.Cad070, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal short? IsDefaultContents
        {
            // A stored short.MinValue reads back as null, so -32768 cannot be held as a real
            // value. Setting IsDefaultContents to -32768 and reading it again gives null.
            get { return isDefaultContents == short.MinValue ? default(short?) : isDefaultContents; }
            // GetValueOrDefault turns a null assignment into the short.MinValue sentinel, so the
            // getter reports it as unset again.
            set { isDefaultContents = value.GetValueOrDefault(short.MinValue); }
        }

        /// <summary>
        /// Gets or sets annotation height
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad010, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal double? AnnotationHeight
        {
            // NaN marks the value as unset. Setting 2.5 stores 2.5 and reads back 2.5, while
            // setting null stores NaN and reads back null. Assigning double.NaN directly also
            // reads back as null.
            get { return double.IsNaN(annotationHeight) ? default(double?) : annotationHeight; }
            // A null assignment is stored as NaN, which is the same sentinel the field starts
            // with.
            set { annotationHeight = value.GetValueOrDefault(double.NaN); }
        }


		/// <summary>
		/// Gets or sets annotation width
		/// </summary>
        [CadDouble(CadEntityAttribute.Cad020, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal double? AnnotationWidth
        {
            // Follows the same NaN-as-unset rule as AnnotationHeight.
            get { return double.IsNaN(annotationWidth) ? default(double?) : annotationWidth; }
            set { annotationWidth = value.GetValueOrDefault(double.NaN); }
        }


		/// <summary>
		/// Gets or sets location x
		/// </summary>
        [CadDouble(CadEntityAttribute.Cad030, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal double? Location_x
        {
            // Each location component has its own NaN sentinel, so one coordinate can be set while
            // the others still read null.
            get { return double.IsNaN(location_x) ? default(double?) : location_x; }
            set { location_x = value.GetValueOrDefault(double.NaN); }
        }

		/// <summary>
		/// Gets or sets location y
		/// </summary>
        [CadDouble(CadEntityAttribute.Cad011, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal double? Location_y
        {
            get { return double.IsNaN(location_y) ? default(double?) : location_y; }
            set { location_y = value.GetValueOrDefault(double.NaN); }
        }


		/// <summary>
		/// Gets or sets location z
		/// </summary>
        [CadDouble(CadEntityAttribute.Cad021, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal double? Location_z
        {
            get { return double.IsNaN(location_z) ? default(double?) : location_z; }
            set { location_z = value.GetValueOrDefault(double.NaN); }
        }


		/// <summary>
		/// Gets or sets normal x
		/// </summary>
        [CadDouble(CadEntityAttribute.Cad031, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal double? Normal_x
        {
            // Each normal component is tracked on its own in the same way. A caller that needs a
            // full vector must check all three components for null.
            get { return double.IsNaN(normal_x) ? default(double?) : normal_x; }
            set { normal_x = value.GetValueOrDefault(double.NaN); }
        }


		/// <summary>
		/// Gets or sets normal y
		/// </summary>
        [CadDouble(CadEntityAttribute.Cad040, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal double? Normal_y
        {
            get { return double.IsNaN(normal_y) ? default(double?) : normal_y; }
            set { normal_y = value.GetValueOrDefault(double.NaN); }
        }

        /// <summary>
        /// Gets or sets normal z
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal double? Normal_z
        {
            get { return double.IsNaN(normal_z) ? default(double?) : normal_z; }
            set { normal_z = value.GetValueOrDefault(double.NaN); }
        }

        /// <summary>
        /// Gets or sets elevation
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad042, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal double? Elevation
        {
            // Elevation follows the NaN-as-unset rule like the other double fields.
            get { return double.IsNaN(elevation) ? default(double?) : elevation; }
            set { elevation = value.GetValueOrDefault(double.NaN); }
        }

		/// <summary>
		/// Gets or sets x axis dir
		/// </summary>
        [CadDouble(CadEntityAttribute.Cad043, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal double? XAxisDir
        {
            // XAxisDir is held as a single double with the same NaN sentinel.
            get { return double.IsNaN(xAxisDir) ? default(double?) : xAxisDir; }
            set { xAxisDir = value.GetValueOrDefault(double.NaN); }
        }

        /// <summary>
        /// Gets or sets is render horizontal
        /// </summary>
        [CadShort(CadEntityAttribute.Cad071, CadConsts.CadParameterType.Optional, DxfConsts.AcDbAnnotScaleObjectContextData)]
        internal short? IsRenderHorizontal
        {
            // Uses the short.MinValue sentinel in the same way as IsDefaultContents, so -32768
            // cannot be stored here either.
            get { return isRenderHorizontal == short.MinValue ? default(short?) : isRenderHorizontal; }
            set { isRenderHorizontal = value.GetValueOrDefault(short.MinValue); }
        }

        /// <summary>
        /// Every backing field starts at its sentinel, so each optional property reads null on a
        /// newly built instance until it is assigned.
        /// </summary>
        private short isDefaultContents = short.MinValue;
        private double annotationHeight = double.NaN;
        private double annotationWidth = double.NaN;
        private double location_x = double.NaN;
        private double location_y = double.NaN;
        private double location_z = double.NaN;
        private double normal_x = double.NaN;
        private double normal_y = double.NaN;
        private double normal_z = double.NaN;
        private double elevation = double.NaN;
        private double xAxisDir = double.NaN;
        private short isRenderHorizontal = short.MinValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="CadAcDbMTextObjectContextDataClass"/> class.
        /// </summary>
        public CadAcDbMTextObjectContextDataClass()
            : base()
        {
            // Runs after the base constructor and sets the object kind, so callers never have to
            // assign TypeName themselves.
            this.TypeName = CadObjectTypeName.ACDB_MTEXTOBJECTCONTEXTDATA_CLASS;
        }
    }
}
