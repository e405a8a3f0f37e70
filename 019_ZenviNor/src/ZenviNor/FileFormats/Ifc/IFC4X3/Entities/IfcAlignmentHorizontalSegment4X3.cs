namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    /// <summary>A segment section of horizontal alignment.</summary>
    public  class IfcAlignmentHorizontalSegment4X3 : IfcAlignmentParameterSegment4X3
    {
        private IfcCartesianPoint4X3 startPoint;
        private IfcPlaneAngleMeasure4X3 startDirection;
        private IfcLengthMeasure4X3 startRadiusOfCurvature;
        private IfcLengthMeasure4X3 endRadiusOfCurvature;
        private IfcNonNegativeLengthMeasure4X3 segmentLength;
        private IfcPositiveLengthMeasure4X3 gravityCenterLineHeight;
        private IfcAlignmentHorizontalSegmentTypeEnum4X3? predefinedType;

        [EntityAttribute]
        public  IfcCartesianPoint4X3 StartPoint
        {
            get
            {
                return startPoint;
            }
            set
            {
                startPoint = value;
            }
        }

        [EntityAttribute]
        public  IfcPlaneAngleMeasure4X3 StartDirection
        {
            get
            {
                return startDirection;
            }
            set
            {
                startDirection = value;
            }
        }

        [EntityAttribute]
        public  IfcLengthMeasure4X3 StartRadiusOfCurvature
        {
            get
            {
                return startRadiusOfCurvature;
            }
            set
            {
                startRadiusOfCurvature = value;
            }
        }

        [EntityAttribute]
        public  IfcLengthMeasure4X3 EndRadiusOfCurvature
        {
            get
            {
                return endRadiusOfCurvature;
            }
            set
            {
                endRadiusOfCurvature = value;
            }
        }

        [EntityAttribute]
        public  IfcNonNegativeLengthMeasure4X3 SegmentLength
        {
            get
            {
                return segmentLength;
            }
            set
            {
                segmentLength = value;
            }
        }

        [EntityAttribute]
        public  IfcPositiveLengthMeasure4X3 GravityCenterLineHeight
        {
            get
            {
                return gravityCenterLineHeight;
            }
            set
            {
                gravityCenterLineHeight = value;
            }
        }

        [EntityAttribute]
        public  IfcAlignmentHorizontalSegmentTypeEnum4X3? PredefinedType
        {
            get
            {
                return predefinedType;
            }
            set
            {
                predefinedType = value;
            }
        }
    }
}
