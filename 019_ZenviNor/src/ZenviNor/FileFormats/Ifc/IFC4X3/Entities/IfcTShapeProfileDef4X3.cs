namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    using ZenviNor.FileFormats.Ifc;


    /// <summary>
    /// Parameters of a T-shaped section profile. Depth, flange width, web thickness and flange
    /// thickness are required positive lengths. The three radii and the two slopes are optional,
    /// and the bounding-volume members read 0 for any of these that are null.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")] 
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcTShapeProfileDef4X3 : IfcParameterizedProfileDef4X3, IBoundingVolume, IIfcCoordinate, IProfileDefinition
    {
        /// <summary>
        /// Depth. Being a positive length, it is expected to be greater than zero, and the bounding
        /// code dereferences it without a null check.
        /// </summary>
        private IfcPositiveLengthMeasure4X3 gfap;
        /// <summary>
        /// Flange width. It is required and positive, and it is read without a null check.
        /// </summary>
        private IfcPositiveLengthMeasure4X3 gfaq;
        /// <summary>
        /// Web thickness. It is required and positive, and it is read without a null check.
        /// </summary>
        private IfcPositiveLengthMeasure4X3 gfar;
        /// <summary>
        /// Flange thickness. It is required and positive, and it is read without a null check.
        /// </summary>
        private IfcPositiveLengthMeasure4X3 gfas;
        /// <summary>
        /// Fillet radius. It is optional and may be zero, since the measure is non-negative; a null
        /// value is read as 0.
        /// </summary>
        private IfcNonNegativeLengthMeasure4X3 gfat;
        /// <summary>
        /// Flange edge radius. It is optional and non-negative; a null value is read as 0.
        /// </summary>
        private IfcNonNegativeLengthMeasure4X3 gfau;
        /// <summary>
        /// Web edge radius. It is optional and non-negative; a null value is read as 0.
        /// </summary>
        private IfcNonNegativeLengthMeasure4X3 gfav;
        /// <summary>
        /// Web slope, a plane angle. It is optional, and a null value is read as 0.
        /// </summary>
        private IfcPlaneAngleMeasure4X3 gfaw;
        /// <summary>
        /// Flange slope, a plane angle. It is optional, and a null value is read as 0.
        /// </summary>
        private IfcPlaneAngleMeasure4X3 gfax;


        double IBoundingVolume.GetMinX() => Depth.Value.Value; double IBoundingVolume.GetMaxX() => FlangeWidth.Value.Value; double IBoundingVolume.GetMinY() => WebThickness.Value.Value; double IBoundingVolume.GetMaxY() => FlangeThickness.Value.Value; double IBoundingVolume.GetMinZ() { if(FilletRadius != null) return FilletRadius.Value.Value; else return 0; } double IBoundingVolume.GetMaxZ() { if(FlangeEdgeRadius != null) return FlangeEdgeRadius.Value.Value; else return 0; } double IBoundingVolume.GetWidth() { if(WebEdgeRadius != null) return WebEdgeRadius.Value.Value; else return 0; } double IBoundingVolume.GetHeight() { if(FlangeSlope != null) return FlangeSlope.Value; else return 0; } double IBoundingVolume.GetDepth() { if(WebSlope != null) return WebSlope.Value; else return 0; }

        /// <summary>
        /// The overall depth of the section. It has the direction of the positive YDim axis of the profile position.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcPositiveLengthMeasure4X3 Depth { get { return gfap; } set { gfap = value; } }


        /// <summary>
        /// The overall width of the flange of the section. It has the direction of the positive XDim axis of the profile position.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcPositiveLengthMeasure4X3 FlangeWidth { get { return gfaq; } set { gfaq = value; } }


        /// <summary>
        /// Web thickness measured on the center line of the web.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcPositiveLengthMeasure4X3 WebThickness { get { return gfar; } set { gfar = value; } }


        /// <summary>
        /// Thickness of the flange measured on the line of the flange thickness center line (positive at the positive YDim side of the profile).
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcPositiveLengthMeasure4X3 FlangeThickness { get { return gfas; } set { gfas = value; } }


        /// <summary>
        /// Fillet radius between the flange and the web of the T-shaped cross section.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcNonNegativeLengthMeasure4X3 FilletRadius { get { return gfat; } set { gfat = value; } }


        /// <summary>
        /// Rounding radius between flange tip and flange web.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcNonNegativeLengthMeasure4X3 FlangeEdgeRadius { get { return gfau; } set { gfau = value; } }


        /// <summary>
        /// Rounding radius between web and web flange.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcNonNegativeLengthMeasure4X3 WebEdgeRadius { get { return gfav; } set { gfav = value; } }


        /// <summary>
        /// Cross section slope between web and web flange (rounded upward).
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcPlaneAngleMeasure4X3 WebSlope { get { return gfaw; } set { gfaw = value; } }


        /// <summary>
        /// Cross section slope of the flange between the flange tip and flange web.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("SolvoRixodeGenerator", "GeneratedCode")] [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Performance", "CA1822:Mark members as static", MessageId = "SolvoRixodeGenerator")] [EntityAttribute] public IfcPlaneAngleMeasure4X3 FlangeSlope { get { return gfax; } set { gfax = value; } }

	}
}
