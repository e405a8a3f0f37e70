namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    /// <summary>A segment section of vertical alignment.</summary>
    public  class IfcAlignmentVerticalSegment4X3 : IfcAlignmentParameterSegment4X3
    {
        private IfcLengthMeasure4X3 startDistAlong;
        private IfcNonNegativeLengthMeasure4X3 horizontalLength;
        private IfcLengthMeasure4X3 startHeight;
        private IfcRatioMeasure4X3 startGradient;
        private IfcRatioMeasure4X3 endGradient;
        private IfcLengthMeasure4X3 radiusOfCurvature;
        private IfcAlignmentVerticalSegmentTypeEnum4X3? predefinedType;

        [EntityAttribute]
        public  IfcLengthMeasure4X3 StartDistAlong
        {
            get
            {
                return startDistAlong;
            }
            set
            {
                startDistAlong = value;
            }
        }

        [EntityAttribute]
        public  IfcNonNegativeLengthMeasure4X3 HorizontalLength
        {
            get
            {
                return horizontalLength;
            }
            set
            {
                horizontalLength = value;
            }
        }

        [EntityAttribute]
        public  IfcLengthMeasure4X3 StartHeight
        {
            get
            {
                return startHeight;
            }
            set
            {
                startHeight = value;
            }
        }

        [EntityAttribute]
        public  IfcRatioMeasure4X3 StartGradient
        {
            get
            {
                return startGradient;
            }
            set
            {
                startGradient = value;
            }
        }

        [EntityAttribute]
        public  IfcRatioMeasure4X3 EndGradient
        {
            get
            {
                return endGradient;
            }
            set
            {
                endGradient = value;
            }
        }

        [EntityAttribute]
        public  IfcLengthMeasure4X3 RadiusOfCurvature
        {
            get
            {
                return radiusOfCurvature;
            }
            set
            {
                radiusOfCurvature = value;
            }
        }

        [EntityAttribute]
        public  IfcAlignmentVerticalSegmentTypeEnum4X3? PredefinedType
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
