using System.Runtime.InteropServices;
using System.Security.Permissions;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

namespace ZenviNor.FileFormats.Cad.CadTables
{
    /// <summary>
	/// Represents a view table object stored in file.
	/// </summary>
	[ComVisible(false)]
    public class CadViewTableObject : CadOwnedObjectBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CadViewTableObject"/> class.
        /// </summary>
        public CadViewTableObject()
        {
            // Each point property gets its own fresh instance. This lets a caller set coordinates
            // on a new view straight away without a null check. Since no two properties share an
            // instance, editing the target does not also move the view direction or the UCS axes.
            // CenterPoint is the only two-dimensional point, because it maps to just codes 10 and
            // 20. ViewDirection and TargetPoint are three-dimensional and map to the 11/21/31 and
            // 12/22/32 triples.
            CenterPoint = new Cad2DPoint();
            ViewDirection = new Cad3DPoint();
            TargetPoint = new Cad3DPoint();
            // UcsOrigin, UcsXaxis and UcsYaxis are marked Optional but still start as non-null
            // points. A non-null value here therefore does not show whether the record carried
            // codes 110 to 132. UcsType and Elevation work differently: they are nullable, the
            // constructor leaves them null, and so null there still means the value was never set.
            // The string handles are also left null, so an absent handle reads as null rather than
            // as an empty string.
            UcsOrigin = new Cad3DPoint();
            UcsXaxis = new Cad3DPoint();
            UcsYaxis = new Cad3DPoint();

        }


        /// <summary>
        /// Gets or sets the view name.
        /// </summary>
        /// <value>The view name.</value>
        [CadString(CadEntityAttribute.Cad002, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the flag.
        /// </summary>
        /// <value>The flag.</value>
        [CadShort(CadEntityAttribute.Cad070, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public short Flag { get; set; }

        /// <summary>
        /// Gets or sets the height of the view.
        /// </summary>
        /// <value>The height of the view.</value>
        [CadDouble(CadEntityAttribute.Cad040, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public double ViewHeight { get; set; }


        /// <summary>
        /// Gets or sets the center point.
        /// </summary>
        /// <value>The center point.</value>
        [Cad2DPointAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public Cad2DPoint CenterPoint { get; set; }

        /// <summary>
        /// Gets or sets the width of the view.
        /// </summary>
        /// <value>The width of the view.</value>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public double ViewWidth { get; set; }

        /// <summary>
        /// Gets or sets the view direction.
        /// </summary>
        /// <value>The view direction.</value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, CadParameterType.MustHave, "AcDbViewTableRecord", false)]
        public Cad3DPoint ViewDirection { get; set; }

        /// <summary>
        /// Gets or sets the target point.
        /// </summary>
        /// <value>The target point.</value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, CadParameterType.MustHave, "AcDbViewTableRecord", false)]
        public Cad3DPoint TargetPoint { get; set; }

        /// <summary>
        /// Gets or sets the length of the lens.
        /// </summary>
        /// <value>The length of the lens.</value>
        [CadDouble(CadEntityAttribute.Cad042, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public double LensLength { get; set; }

        /// <summary>
        /// Gets or sets the front clipping.
        /// </summary>
        /// <value>The front clipping.</value>
        [CadDouble(CadEntityAttribute.Cad043, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public double FrontClipping { get; set; }
        /// <summary>
        /// Gets or sets the back clipping.
        /// </summary>
        /// <value>The back clipping.</value>
        [CadDouble(CadEntityAttribute.Cad044, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public double BackClipping { get; set; }
        /// <summary>
        /// Gets or sets the twist angle.
        /// </summary>
        /// <value>The twist angle.</value>
        [CadDouble(CadEntityAttribute.Cad050, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public double TwistAngle { get; set; }

        /// <summary>
        /// Gets or sets the view mode.
        /// </summary>
        /// <value>The view mode.</value>
        [CadShort(CadEntityAttribute.Cad071, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public short ViewMode { get; set; }
        /// <summary>
        /// Gets or sets the associated UCS.
        /// </summary>
        /// <value>The associated UCS.</value>
        [CadShort(CadEntityAttribute.Cad072, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public short AssociatedUcs { get; set; }
        /// <summary>
        /// Gets or sets the camera plottable.
        /// </summary>
        /// <value>The camera plottable.</value>
        [CadShort(CadEntityAttribute.Cad073, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public short CameraPlottable { get; set; }

        /// <summary>
        /// Gets or sets the render mode.
        /// </summary>
        /// <value>The render mode.</value>
        [CadShort(CadEntityAttribute.Cad281, CadParameterType.MustHave, "AcDbViewTableRecord")]
        public short RenderMode { get; set; }

        /// <summary>
        /// Gets or sets the background handle.
        /// </summary>
        /// <value>The background handle.</value>
        [CadString(CadEntityAttribute.Cad332, CadParameterType.Optional, "AcDbViewTableRecord")]
        public string BackgroundHandle { get; set; }

        /// <summary>
        /// Gets or sets the live section handle.
        /// </summary>
        /// <value>The live section handle.</value>
        [CadString(CadEntityAttribute.Cad334, CadParameterType.Optional, "AcDbViewTableRecord")]
        public string LiveSectionHandle { get; set; }

        /// <summary>
        /// Gets or sets the visual style handle.
        /// </summary>
        /// <value>The visual style handle.</value>
        [CadString(CadEntityAttribute.Cad348, CadParameterType.Optional, "AcDbViewTableRecord")]
        public string VisualStyleHandle { get; set; }

        /// <summary>
        /// Gets or sets the sun hard ownership.
        /// </summary>
        /// <value>The sun hard ownership.</value>
        [CadString(CadEntityAttribute.Cad361, CadParameterType.Optional, "AcDbViewTableRecord")]
        public string SunHardOwnership { get; set; }

        /// <summary>
        /// Gets or sets the UCS origin.
        /// </summary>
        /// <value>The UCS origin.</value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad110, CadEntityAttribute.Cad120, CadEntityAttribute.Cad130, CadParameterType.Optional, "AcDbViewTableRecord", false)]
        public Cad3DPoint UcsOrigin { get; set; }

        /// <summary>
        /// Gets or sets the XAXIS of the UCS.
        /// </summary>
        /// <value>The UCS XAXIS.</value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad111, CadEntityAttribute.Cad121, CadEntityAttribute.Cad131, CadParameterType.Optional, "AcDbViewTableRecord", false)]
        public Cad3DPoint UcsXaxis { get; set; }

        /// <summary>
        /// Gets or sets the YAXIS of the UCS.
        /// </summary>
        /// <value>The UCS YAXIS.</value>
        [Cad3DPointAttribute(CadEntityAttribute.Cad112, CadEntityAttribute.Cad122, CadEntityAttribute.Cad132, CadParameterType.Optional, "AcDbViewTableRecord", false)]
        public Cad3DPoint UcsYaxis { get; set; }

        /// <summary>
        /// Gets or sets the type of the UCS.
        /// </summary>
        /// <value>The type of the UCS.</value>
        [CadShort(CadEntityAttribute.Cad079, CadParameterType.Optional, "AcDbViewTableRecord")]
        public short? UcsType { get; set; }

        /// <summary>
        /// Gets or sets the elevation.
        /// </summary>
        /// <value>The elevation.</value>
        [CadDouble(CadEntityAttribute.Cad146, CadParameterType.Optional, "AcDbViewTableRecord")]
        public double? Elevation { get; set; }

        /// <summary>
        /// Gets or sets the UCS handle.
        /// </summary>
        /// <value>The UCS handle.</value>
        [CadString(CadEntityAttribute.Cad345, CadParameterType.Optional, "AcDbViewTableRecord")]
        public string UcsHandle { get; set; }

        /// <summary>
        /// Gets or sets the UCS base handle.
        /// </summary>
        /// <value>The UCS base handle.</value>
        [CadString(CadEntityAttribute.Cad346, CadParameterType.Optional, "AcDbViewTableRecord")]
        public string UcsBaseHandle { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use default lights].
        /// </summary>
        /// <value><c>true</c> if [use default lights]; otherwise, <c>false</c>.</value>
        public bool UseDefaultLights { get; set; }
        /// <summary>
        /// Gets or sets the default type of the lighting.
        /// </summary>
        /// <value>The default type of the lighting.</value>
        public byte DefaultLightingType { get; set; }
        /// <summary>
        /// Gets or sets the brightness.
        /// </summary>
        /// <value>The brightness.</value>
        public double Brightness { get; set; }
        /// <summary>
        /// Gets or sets the contrast.
        /// </summary>
        /// <value>The contrast.</value>
        public double Contrast { get; set; }
        /// <summary>
        /// Gets or sets the ambient color.
        /// </summary>
        /// <value>The ambient color.</value>
        public double AbientColor { get; set; }


        #region Overrides of CadOwnedObjectBase

        /// <summary>
        /// Gets the dwg object type.
        /// </summary>
        /// <returns>Returns the type of the dwg object.</returns>
        internal override AcDbObjectType GetDwgObjectType()
        {
            // The record reports itself as VIEW, which matches the AcDbViewTableRecord marker on
            // every mapped property above. If it returned a different type, the object would be
            // reported as a record whose layout does not match these properties. The lighting
            // members (UseDefaultLights, DefaultLightingType, Brightness, Contrast, AbientColor)
            // have no group-code attribute, unlike the mapped properties above.
            return AcDbObjectType.VIEW;
        }

        /// <summary>
        /// Passes this object to the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        internal override void WriteTo(ICadEntityVisitor visitor)
        {
            // Overload resolution uses the compile-time type of this, which is CadViewTableObject,
            // so the visitor receives its view-record overload. Moving this call into a base class
            // would make it bind to whatever overload matches that base type instead. A null
            // visitor throws NullReferenceException at this call, because nothing here checks it
            // first.
            visitor.Visit(this);
        }

        #endregion
    }
}
