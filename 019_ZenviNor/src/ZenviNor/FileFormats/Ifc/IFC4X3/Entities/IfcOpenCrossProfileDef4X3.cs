using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  An open cross profile defined by widths, slopes, tags and an offset point.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcOpenCrossProfileDef4X3 : IfcProfileDef4X3
    {
        private IfcBoolean4X3 horizontalWidths;
        private IfcCollection<IfcNonNegativeLengthMeasure4X3> widths;
        private IfcCollection<IfcPlaneAngleMeasure4X3> slopes;
        private IfcCollection<IfcLabel4X3> tags;
        private IfcCartesianPoint4X3 offsetPoint;
        [EntityAttribute]
        public IfcBoolean4X3 HorizontalWidths
        {
            get { return horizontalWidths; }
            set { horizontalWidths = value; }
        }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcNonNegativeLengthMeasure4X3))]
        public IfcCollection<IfcNonNegativeLengthMeasure4X3> Widths
        {
            get { return widths; }
            set { widths = value; }
        }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcPlaneAngleMeasure4X3))]
        public IfcCollection<IfcPlaneAngleMeasure4X3> Slopes
        {
            get { return slopes; }
            set { slopes = value; }
        }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcLabel4X3))]
        public IfcCollection<IfcLabel4X3> Tags
        {
            get { return tags; }
            set { tags = value; }
        }

        [EntityAttribute]
        public IfcCartesianPoint4X3 OffsetPoint
        {
            get { return offsetPoint; }
            set { offsetPoint = value; }
        }
    }
}
