namespace ZenviNor.FileFormats.Cad.CadObjects
{
    using ZenviNor.FileFormats.Cad.CadConsts;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The definition object is referred to by the id in group 340 and is not held here. The file
    /// path and name are optional.
    /// </summary>
    [ComVisible(false)]
    [SuppressMessage("csharpsquid", "S3886", Justification = "Not appropriate for COM Visible elements.")]
    /// <summary>
    /// UNDERLAY entity stores information for attaching underlays, such as DWF, DGN, and PDF files.
    /// Source: https://www.autodesk.com/techpubs/autocad/dxf/dxf_reference_-_underlay_-_acad2006_aenu.pdf.
    /// </summary>
    public class CadUnderlay : CadExtrudedEntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CadUnderlay"/> class and sets default values
        /// </summary>
        public CadUnderlay()
        {
            // The insertion point and the boundary list start non-null, and Points2d starts empty.
            // Unlike the other data properties, Points2d has no group-code attribute.
            this.InsertionPoint = new Cad3DPoint();
            this.Points2d = new List<Cad2DPoint>();
        }

        /// <summary>
        /// Gets or sets extrusion direction.
        /// </summary>
        [Cad3DPointAttribute(
            CadEntityAttribute.Cad210,
            CadEntityAttribute.Cad220,
            CadEntityAttribute.Cad230,
            CadParameterType.Optional,
            SubClassMarkers.AcDbUnderlayReference)]
        public override Cad3DPoint ExtrusionDirection
        {
            // This override only attaches the AcDbUnderlayReference group codes 210/220/230 as
            // optional. The value itself is still kept by the base class.
            get { return base.ExtrusionDirection; }
            set { base.ExtrusionDirection = value; }
        }

        /// <summary>
        /// Gets or sets the AcDbUnderlayDefinition object id.
        /// </summary>
        [CadString(CadEntityAttribute.Cad340, CadParameterType.MustHave, SubClassMarkers.AcDbUnderlayReference)]
        public string AcDbUnderlayDefinitionObjectId { get; set; }

        /// <summary>
        /// Gets or sets the Contrast.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad281, CadParameterType.MustHave, SubClassMarkers.AcDbUnderlayReference)]
        public short Contrast { get; set; }

        /// <summary>
        /// Gets or sets the Fade.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad282, CadParameterType.MustHave, SubClassMarkers.AcDbUnderlayReference)]
        public short Fade { get; set; }

        /// <summary>
        /// Gets or sets the Points2d.
        /// </summary>
        public List<Cad2DPoint> Points2d { get; set; }

        /// <summary>
        /// Gets or sets the InsertionPoint.
        /// </summary>
        [Cad3DPointAttribute(
            CadEntityAttribute.Cad010, 
            CadEntityAttribute.Cad020, 
            CadEntityAttribute.Cad030, 
            CadParameterType.MustHave, 
            SubClassMarkers.AcDbUnderlayReference)]
        public Cad3DPoint InsertionPoint { get; set; }

        /// <summary>
        /// Gets or sets the RotationAngle.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad050, CadParameterType.MustHave, SubClassMarkers.AcDbUnderlayReference)]
        public double RotationAngle { get; set; }

        /// <summary>
        /// Gets or sets the UnderlayPath.
        /// </summary>
        [CadString(CadEntityAttribute.Cad001, CadParameterType.Optional, SubClassMarkers.AcDbUnderlayReference)]
        public string UnderlayPath { get; set; }

        /// <summary>
        /// Gets or sets the UnderlayName.
        /// </summary> 
        [CadString(CadEntityAttribute.Cad002, CadParameterType.Optional, SubClassMarkers.AcDbUnderlayReference)]
        public string UnderlayName { get; set; }

        /// <summary>
        /// Gets or sets the ScaleX.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad041, CadParameterType.Optional, SubClassMarkers.AcDbUnderlayReference, HasDefaultValue = true)]
        public double ScaleX 
        { 
            get 
            {
                // NaN means the scale was never set, and it reads as 1, which fits HasDefaultValue
                // on the attribute. For example, ScaleX unset and ScaleY = 2 give a 1 x 2 scale.
                // Assigning NaN restores the unset state. ScaleY and ScaleZ follow the same rule.
                if (double.IsNaN(this.scaleX))
                {
                    return 1;
                }
                return this.scaleX;
            }

            set
            {
                this.scaleX = value;
            } 
        }

        /// <summary>
        /// Gets or sets the ScaleY.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad042, CadParameterType.Optional, SubClassMarkers.AcDbUnderlayReference, HasDefaultValue = true)]
        public double ScaleY 
        { 
            get 
            {
                if (double.IsNaN(this.scaleY))
                {
                    return 1;
                }
                return this.scaleY;
            }

            set
            {
                this.scaleY = value;
            } 
        }

        /// <summary>
        /// Gets or sets the ScaleZ.
        /// </summary>
        [CadDouble(CadEntityAttribute.Cad043, CadParameterType.Optional, SubClassMarkers.AcDbUnderlayReference, HasDefaultValue = true)]
        public double ScaleZ 
        { 
            get 
            {
                if (double.IsNaN(this.scaleZ))
                {
                    return 1;
                }
                return this.scaleZ;
            }

            set
            {
                this.scaleZ = value;
            } 
        }

        /// <summary>
        /// Gets or sets the Flags.
        /// </summary>
        [CadShort(CadEntityAttribute.Cad280, CadParameterType.MustHave, SubClassMarkers.AcDbUnderlayReference)]
        internal short FlagsValue { get; set; }

        /// <summary>
        /// Gets the Underlay flags.
        /// </summary>
        public UnderlayFlags Flags
        {
            get
            {
                // Flags is a typed view over FlagsValue, the short stored under group 280. Reads
                // and writes both go through that one short, so there is no separate flag state.
                return (UnderlayFlags)this.FlagsValue;
            }

            set
            {
                this.FlagsValue = (short)value;
            }
        }

        internal override void Accept(ICadEntityVisitor visitor)
        {
            // This is double dispatch: the call resolves to the visitor's Visit overload for
            // CadUnderlay.
            visitor.Visit(this);
        }

        /// <summary>
        /// NaN is the unset marker for all three scale factors. The getters report it as 1.
        /// </summary>
        private double scaleX = double.NaN;
        private double scaleY = double.NaN;
        private double scaleZ = double.NaN;
    }
}
