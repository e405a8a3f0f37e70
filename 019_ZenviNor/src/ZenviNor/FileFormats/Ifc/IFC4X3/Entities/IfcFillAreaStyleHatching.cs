using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Definition from ISO/CD 10303-46:1992: The Fill_area_style_hatching entity defines a pattern of parallel lines used
    /// to fill a defined area of a graphic element. Fill_area_style_hatching is composed of a set of lines which can be
    /// defined independently.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFillAreaStyleHatching : IfcGeometricRepresentationItem
    {
        #region Metadata

        #endregion

        #region Attributes

        private IfcCurveStyle hatchLineAppearance;
        private IfcHatchLineDistanceSelect startOfNextHatchLine;
        private IfcCartesianPoint pointOfReferenceHatchLine;
        private IfcCartesianPoint patternStart;
        private IfcPlaneAngleMeasure hatchLineAngle;

        /// <summary>
        /// Definition from ISO/CD 10303-46:1992: The Hatch_line_appearance attribute defines the appearance of the hatch lines.
        /// </summary>
        [EntityAttribute]
        public IfcCurveStyle HatchLineAppearance { get => hatchLineAppearance; set => hatchLineAppearance = value; }

        /// <summary>
        /// Definition from ISO/CD 10303-46:1992: The Start_of_next_hatch_line specifies the distance from the start of a hatch
        /// line to the start of the next hatch line in a filled area style of hatching.
        /// </summary>
        [EntityAttribute]
        public IfcHatchLineDistanceSelect StartOfNextHatchLine { get => startOfNextHatchLine; set => startOfNextHatchLine = value; }

        /// <summary>
        /// Definition from ISO/CD 10303-46:1992: For each direction of hatching, a specified hatch line pattern reference
        /// point may be specified to which all other hatch lines that occur in that direction are geometrically
        /// related. Two reference points are required in order to enable all possible combination of lines to be
        /// defined with no line duplication. The Point_of_reference_hatch_line attribute specifies the required hatch
        /// line reference point.
        /// </summary>
        [EntityAttribute]
        public IfcCartesianPoint PointOfReferenceHatchLine { get => pointOfReferenceHatchLine; set => pointOfReferenceHatchLine = value; }

        /// <summary>
        /// Definition from ISO/CD 10303-46:1992: The Pattern_start attribute gives the location of the first hatch line. The
        /// Start_of_next_hatch_line and Hatch_line_angle attributes then provide alternative methods of constructing
        /// other hatch lines from which to produce the hatch pattern. The point given by this attribute may not
        /// always be an explicit point on a visible hatch line.
        /// </summary>
        [EntityAttribute]
        public IfcCartesianPoint PatternStart { get => patternStart; set => patternStart = value; }

        /// <summary>
        /// Component of attribute HatchLineAngle.
        /// </summary>
        [EntityAttribute]
        public IfcPlaneAngleMeasure HatchLineAngle { get => hatchLineAngle; set => hatchLineAngle = value; }

        #endregion
    }
}
