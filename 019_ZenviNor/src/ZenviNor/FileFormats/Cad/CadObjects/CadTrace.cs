namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using ZenviNor.FileFormats.Cad.CadConsts;

    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A filled four-corner shape. Each corner is bound to its own group codes by its attribute, so
    /// the declaration order (First, Fourth, Second, Third) does not decide which corner is which.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("csharpsquid", "S3886", Justification = "Not appropriate for COM Visible elements.")]
    /// <summary>
    /// The TRACE entity is a filled square defined by four points in the world coordinate system (WCS)..
    /// http://www.autodesk.com/techpubs/autocad/acad2000/dxf/trace_dxf_06.htm.
    /// </summary>
    public class CadTrace : CadExtrudedEntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CadTrace"/> class and sets default values
        /// </summary>
        public CadTrace()
        {
            // All four corners start as new points, so no corner property is null on a newly built
            // trace.
            this.FirstPoint = new Cad3DPoint();
            this.SecondPoint = new Cad3DPoint();
            this.ThirdPoint = new Cad3DPoint();
            this.FourthPoint = new Cad3DPoint();
        }

        /// <summary>
        /// Gets the TypeName.
        /// </summary>
        /// <value>
        /// The type name.
        /// </value>
        public override CadEntityTypeName TypeName
        {
            get
            {
                // This value is fixed for every instance, whatever the trace holds.
                return CadEntityTypeName.TRACE;
            }
        }

        /// <summary>
        /// Gets or sets the extrusion direction.
        /// </summary>
        /// <value>
        /// The extrusion direction.
        /// </value>
        [Cad3DPointAttribute(
            CadEntityAttribute.Cad210,
            CadEntityAttribute.Cad220,
            CadEntityAttribute.Cad230,
            CadParameterType.Optional,
            SubClassMarkers.AcDbTrace)]
        public override Cad3DPoint ExtrusionDirection
        {
            // This override only attaches the AcDbTrace group codes 210/220/230 as optional. The
            // value itself is still kept by the base class.
            get { return base.ExtrusionDirection; }
            set { base.ExtrusionDirection = value; }
        }

        /// <summary>
        /// Gets or sets the FirstPoint
        /// </summary>
        [Cad3DPointAttribute(
            CadEntityAttribute.Cad010, 
            CadEntityAttribute.Cad020, 
            CadEntityAttribute.Cad030, 
            CadParameterType.MustHave, 
            SubClassMarkers.AcDbTrace)]
        public Cad3DPoint FirstPoint { get; set; }

        /// <summary>
        /// Gets or sets the FourthPoint
        /// </summary>
        [Cad3DPointAttribute(
            CadEntityAttribute.Cad013, 
            CadEntityAttribute.Cad023, 
            CadEntityAttribute.Cad033, 
            CadParameterType.MustHave, 
            SubClassMarkers.AcDbTrace)]
        public Cad3DPoint FourthPoint { get; set; }

        /// <summary>
        /// Gets or sets the SecondPoint
        /// </summary>
        [Cad3DPointAttribute(
            CadEntityAttribute.Cad011,
            CadEntityAttribute.Cad021,
            CadEntityAttribute.Cad031,
            CadParameterType.MustHave,
            SubClassMarkers.AcDbTrace)]
        public Cad3DPoint SecondPoint { get; set; }

        /// <summary>
        /// Gets or sets the Thickness
        /// </summary>
        public double Thickness
        {
            get
            {
                // NaN marks a thickness that was never assigned, and it reads as 0. Only the field
                // can tell an unset thickness from an explicit 0. Assigning NaN makes it unset
                // again.
                if (double.IsNaN(this.thickness))
                {
                    return 0;
                }
                return this.thickness;
            }

            set
            {
                this.thickness = value;
            }
        }

        /// <summary>
        /// Gets or sets the ThirdPoint
        /// </summary>
        [Cad3DPointAttribute(
            CadEntityAttribute.Cad012, 
            CadEntityAttribute.Cad022, 
            CadEntityAttribute.Cad032, 
            CadParameterType.MustHave, 
            SubClassMarkers.AcDbTrace)]
        public Cad3DPoint ThirdPoint { get; set; }

        internal double thickness = double.NaN;
    }
}
