namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4X3;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    /// <summary>A segment section of AlignmentCant.</summary>
    public  class IfcAlignmentCantSegment4X3 : IfcAlignmentParameterSegment4X3
    {
        private IfcLengthMeasure4X3 startDistAlong;
        private IfcNonNegativeLengthMeasure4X3 horizontalLength;
        private IfcLengthMeasure4X3 startCantLeft;
        private IfcLengthMeasure4X3 endCantLeft;
        private IfcLengthMeasure4X3 startCantRight;
        private IfcLengthMeasure4X3 endCantRight;
        private IfcAlignmentCantSegmentTypeEnum4X3? predefinedType;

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
        public  IfcLengthMeasure4X3 StartCantLeft
        {
            get
            {
                return startCantLeft;
            }
            set
            {
                startCantLeft = value;
            }
        }

        [EntityAttribute]
        public  IfcLengthMeasure4X3 EndCantLeft
        {
            get
            {
                return endCantLeft;
            }
            set
            {
                endCantLeft = value;
            }
        }

        [EntityAttribute]
        public  IfcLengthMeasure4X3 StartCantRight
        {
            get
            {
                return startCantRight;
            }
            set
            {
                startCantRight = value;
            }
        }

        [EntityAttribute]
        public  IfcLengthMeasure4X3 EndCantRight
        {
            get
            {
                return endCantRight;
            }
            set
            {
                endCantRight = value;
            }
        }

        [EntityAttribute]
        public  IfcAlignmentCantSegmentTypeEnum4X3? PredefinedType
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
