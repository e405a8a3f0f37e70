namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Linq;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>19.3.3.2  IfcIShapeProfileDef v4.0.2.1</para>
    /// <para>An IfcIShapeProfileDef is used to define the horizontally cut I-Shape profile (or H profile), its outline consists in all cases of four segments. A root point is defined to the profile. The profile is positioned at the 2D refernce points of the position being given, each sub profile is given by its own geometric definition.  By using the IfcStructuralProfileProperties the profile may act to all directions (in X and Y). The optional selection of a P-Z or Y-Z Position plane defines the orinetation of the profile in 3D. </para>
    /// <para>It is the Web Width (Web Thickness) that is tricky to measure just by looking at the section.  Web Thickness means the width of the web above and below the taper.</para>
    /// </summary>
    /// <remarks>
    /// ENTITY IfcIShapeProfileDef
    ///   SUBTYPE OF (IfcParameterizedProfileDef);
    ///   OverallWidth : IfcPositiveLengthMeasure;
    ///   OverallDepth : IfcPositiveLengthMeasure;
    ///   WebThickness : IfcPositiveLengthMeasure;
    ///   FlangeThickness : IfcPositiveLengthMeasure;
    ///   FilletRadius : OPTIONAL IfcNonNegativeLengthMeasure;
    ///   FlangeEdgeRadius : OPTIONAL IfcNonNegativeLengthMeasure;
    ///   FlangeSlope : OPTIONAL IfcPlaneAngleMeasure;
    /// WHERE
    ///   WR21   : (SELF\IfcProfileDef.ProfileType = IfcProfileTypeEnum.AREA);
    /// END_ENTITY;
    /// </remarks>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcIShapeProfileDef4 : IfcParameterizedProfileDef4, IDimensionalEntity, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        #region Private Fields

        private IfcPositiveLengthMeasure4 overallWidth;

        private IfcPositiveLengthMeasure4 overallDepth;

        private IfcPositiveLengthMeasure4 webThickness;

        private IfcPositiveLengthMeasure4 flangeThickness;

        private IfcNonNegativeLengthMeasure4 filletRadius;

        private IfcNonNegativeLengthMeasure4 flangeEdgeRadius;

        private IfcPlaneAngleMeasure4 flangeSlope;


        #endregion
        #region Explicit implementations
        double IDimensionalEntity.GetX()
        {
            return this.OverallWidth.Value.Value;
        }
        double IDimensionalEntity.GetDepth()
        {
            return this.OverallDepth.Value.Value;
        }
        double IDimensionalEntity.GetZ()
        {
            return this.FlangeThickness.Value.Value;
        }
        double IDimensionalEntity.GetWidth()
        {
            return this.WebThickness.Value.Value;
        }
        double IDimensionalEntity.GetHeight()
        {
            if (FilletRadius != null)
                return this.FilletRadius.Value.Value;
            else
                return 0;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets the OverallWidth attribute.
        /// </summary>
        /// <value>
        /// <para>Width across flanges. In the spreadsheets this is called B or B1 or B2, depending on top and bottom dimensions. Since we need a bounding box of the profile that is orientation-independent, we have to follow the definition attributes, which would mean that B refers to the x-axis rather than to the flange width.</para>
        /// </value>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 OverallWidth
        {
            get { return overallWidth; }
            set { overallWidth = value; }
        }

        /// <summary>
        /// Gets or sets the OverallDepth attribute.
        /// </summary>
        /// <value>
        /// <para>Overall depth height from top flange to bottom flange (as measured along the web centre line).</para>
        /// </value>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 OverallDepth
        {
            get { return overallDepth; }
            set { overallDepth = value; }
        }

        /// <summary>
        /// Gets or sets the WebThickness attribute.
        /// </summary>
        /// <value>
        /// <para>Thickness of the central web.</para>
        /// </value>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 WebThickness
        {
            get { return webThickness; }
            set { webThickness = value; }
        }

        /// <summary>
        /// Gets or sets the FlangeThickness attribute.
        /// </summary>
        /// <value>
        /// <para>Thickness of the flanges at the root of the I or H (the top and bottom flange have to be symmetric). It is assumed that the flange thickness is uniform for the top and bottom flanges.</para>
        /// </value>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 FlangeThickness
        {
            get { return flangeThickness; }
            set { flangeThickness = value; }
        }

        /// <summary>
        /// Gets or sets the FilletRadius attribute.
        /// </summary>
        /// <value>
        /// <para>Indicates the inner radius at the web-flange intersection.</para>
        /// </value>
        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4 FilletRadius
        {
            get { return filletRadius; }
            set { filletRadius = value; }
        }

        /// <summary>
        /// Gets or sets the FlangeEdgeRadius attribute.
        /// </summary>
        /// <value>
        /// <para>Indicates the outer radius at the free end of the flange.</para>
        /// </value>
        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4 FlangeEdgeRadius
        {
            get { return flangeEdgeRadius; }
            set { flangeEdgeRadius = value; }
        }

        /// <summary>
        /// Gets or sets the FlangeSlope attribute.
        /// </summary>
        /// <value>
        /// <para>Slope of the flange inner surface (taper).</para>
        /// </value>
        [EntityAttribute]
        public IfcPlaneAngleMeasure4 FlangeSlope
        {
            get { return flangeSlope; }
            set { flangeSlope = value; }
        }





        #endregion
    }
}
