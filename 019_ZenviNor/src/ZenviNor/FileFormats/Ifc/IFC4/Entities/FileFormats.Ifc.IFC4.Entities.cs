using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{       
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    [ComVisible(false)]
    public  class IfcDoorLiningProperties4 : IfcPreDefinedPropertySet4
    {
        private IfcPositiveLengthMeasure4 liningDepth;
        private IfcNonNegativeLengthMeasure4 liningThickness;
        private IfcPositiveLengthMeasure4 thresholdDepth;
        private IfcNonNegativeLengthMeasure4 thresholdThickness;
        private IfcNonNegativeLengthMeasure4 transomThickness;
        private IfcLengthMeasure4 transomOffset;
        private IfcLengthMeasure4 liningOffset;
        private IfcLengthMeasure4 thresholdOffset;
        private IfcPositiveLengthMeasure4 casingThickness;
        private IfcPositiveLengthMeasure4 casingDepth;
        private IfcShapeAspect4 shapeAspectStyle;
        private IfcLengthMeasure4 liningToPanelOffsetX;
        private IfcLengthMeasure4 liningToPanelOffsetY;

        [EntityAttribute]
        public IfcPositiveLengthMeasure4 LiningDepth
        {
            get 
            { 
                return  this.liningDepth ; 
            }
            set
            { 
                this.liningDepth = value; 
            }    
        }

        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4 LiningThickness
        {
            get 
            { 
                return  this.liningThickness ; 
            }
            set
            { 
                this.liningThickness = value; 
            }    
        }

        [EntityAttribute]
        public IfcPositiveLengthMeasure4 ThresholdDepth
        {
            get 
            { 
                return  this.thresholdDepth ; 
            }
            set
            { 
                this.thresholdDepth = value; 
            }    
        }

        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4 ThresholdThickness
        {
            get 
            { 
                return  this.thresholdThickness ; 
            }
            set
            { 
                this.thresholdThickness = value; 
            }    
        }

        [EntityAttribute]
        public IfcNonNegativeLengthMeasure4 TransomThickness
        {
            get 
            { 
                return  this.transomThickness ; 
            }
            set
            { 
                this.transomThickness = value; 
            }    
        }

        [EntityAttribute]
        public IfcLengthMeasure4 TransomOffset
        {
            get 
            { 
                return  this.transomOffset ; 
            }
            set
            { 
                this.transomOffset = value; 
            }    
        }

        [EntityAttribute]
        public IfcLengthMeasure4 LiningOffset
        {
            get 
            { 
                return  this.liningOffset ; 
            }
            set
            { 
                this.liningOffset = value; 
            }    
        }

        [EntityAttribute]
        public IfcLengthMeasure4 ThresholdOffset
        {
            get 
            { 
                return  this.thresholdOffset ; 
            }
            set
            { 
                this.thresholdOffset = value; 
            }    
        }

        [EntityAttribute]
        public IfcPositiveLengthMeasure4 CasingThickness
        {
            get 
            { 
                return  this.casingThickness ; 
            }
            set
            { 
                this.casingThickness = value; 
            }    
        }

        [EntityAttribute]
        public IfcPositiveLengthMeasure4 CasingDepth
        {
            get 
            { 
                return  this.casingDepth ; 
            }
            set
            { 
                this.casingDepth = value; 
            }    
        }

        [EntityAttribute]
        public IfcShapeAspect4 ShapeAspectStyle
        {
            get 
            { 
                return  this.shapeAspectStyle ; 
            }
            set
            { 
                this.shapeAspectStyle = value; 
            }    
        }

        [EntityAttribute]
        public IfcLengthMeasure4 LiningToPanelOffsetX
        {
            get 
            { 
                return  this.liningToPanelOffsetX ; 
            }
            set
            { 
                this.liningToPanelOffsetX = value; 
            }    
        }

        [EntityAttribute]
        public IfcLengthMeasure4 LiningToPanelOffsetY
        {
            get 
            { 
                return  this.liningToPanelOffsetY ; 
            }
            set
            { 
                this.liningToPanelOffsetY = value; 
            }    
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    [ComVisible(false)]
    public  class IfcDoorPanelProperties4 : IfcPreDefinedPropertySet4
    {
        private IfcPositiveLengthMeasure4 panelDepth;
        private IfcDoorPanelOperationEnum4? panelOperation;
        private IfcNormalisedRatioMeasure4 panelWidth;
        private IfcDoorPanelPositionEnum4? panelPosition;
        private IfcShapeAspect4 shapeAspectStyle;

        [EntityAttribute]
        public IfcPositiveLengthMeasure4 PanelDepth
        {
            get 
            { 
                return  this.panelDepth ; 
            }
            set
            { 
                this.panelDepth = value; 
            }    
        }

        [EntityAttribute]
        public IfcDoorPanelOperationEnum4? PanelOperation
        {
            get 
            { 
                return  this.panelOperation ; 
            }
            set
            { 
                this.panelOperation = value; 
            }    
        }

        [EntityAttribute]
        public IfcNormalisedRatioMeasure4 PanelWidth
        {
            get 
            { 
                return  this.panelWidth ; 
            }
            set
            { 
                this.panelWidth = value; 
            }    
        }

        [EntityAttribute]
        public IfcDoorPanelPositionEnum4? PanelPosition
        {
            get 
            { 
                return  this.panelPosition ; 
            }
            set
            { 
                this.panelPosition = value; 
            }    
        }

        [EntityAttribute]
        public IfcShapeAspect4 ShapeAspectStyle
        {
            get 
            { 
                return  this.shapeAspectStyle ; 
            }
            set
            { 
                this.shapeAspectStyle = value; 
            }    
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    [ComVisible(false)]
    public  class IfcDoorStyle4 : IfcTypeProduct4
    {
        private IfcDoorStyleOperationEnum4? operationType;
        private IfcDoorStyleConstructionEnum4? constructionType;
        private IfcBoolean4 parameterTakesPrecedence;
        private IfcBoolean4 sizeable;

        [EntityAttribute]
        public IfcDoorStyleOperationEnum4? OperationType
        {
            get 
            { 
                return  this.operationType ; 
            }
            set
            { 
                this.operationType = value; 
            }    
        }

        [EntityAttribute]
        public IfcDoorStyleConstructionEnum4? ConstructionType
        {
            get 
            { 
                return  this.constructionType ; 
            }
            set
            { 
                this.constructionType = value; 
            }    
        }

        [EntityAttribute]
        public IfcBoolean4 ParameterTakesPrecedence
        {
            get 
            { 
                return  this.parameterTakesPrecedence ; 
            }
            set
            { 
                this.parameterTakesPrecedence = value; 
            }    
        }

        [EntityAttribute]
        public IfcBoolean4 Sizeable
        {
            get 
            { 
                return  this.sizeable ; 
            }
            set
            { 
                this.sizeable = value; 
            }    
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    [ComVisible(false)]
    public  class IfcDoorType4 : IfcBuildingElementType4
    {
        private IfcDoorTypeEnum4? predefinedType;
        private IfcDoorTypeOperationEnum4? operationType;
        private IfcBoolean4 parameterTakesPrecedence;
        private IfcLabel4 userDefinedOperationType;

        [EntityAttribute]
        public IfcDoorTypeEnum4? PredefinedType
        {
            get 
            { 
                return  this.predefinedType ; 
            }
            set
            { 
                this.predefinedType = value; 
            }    
        }

        [EntityAttribute]
        public IfcDoorTypeOperationEnum4? OperationType
        {
            get 
            { 
                return  this.operationType ; 
            }
            set
            { 
                this.operationType = value; 
            }    
        }

        [EntityAttribute]
        public IfcBoolean4 ParameterTakesPrecedence
        {
            get 
            { 
                return  this.parameterTakesPrecedence ; 
            }
            set
            { 
                this.parameterTakesPrecedence = value; 
            }    
        }

        [EntityAttribute]
        public IfcLabel4 UserDefinedOperationType
        {
            get 
            { 
                return  this.userDefinedOperationType ; 
            }
            set
            { 
                this.userDefinedOperationType = value; 
            }    
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    [ComVisible(false)]
    public  class IfcDuctFitting4 : IfcFlowFitting4
    {
        private IfcDuctFittingTypeEnum4? predefinedType;

        [EntityAttribute]
        public IfcDuctFittingTypeEnum4? PredefinedType
        {
            get 
            { 
                return  this.predefinedType ; 
            }
            set
            { 
                this.predefinedType = value; 
            }    
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    [ComVisible(false)]
    public  class IfcDuctFittingType4 : IfcFlowFittingType4
    {
        private IfcDuctFittingTypeEnum4? predefinedType;

        [EntityAttribute]
        public IfcDuctFittingTypeEnum4? PredefinedType
        {
            get 
            { 
                return  this.predefinedType ; 
            }
            set
            { 
                this.predefinedType = value; 
            }    
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    [ComVisible(false)]
    public  class IfcDuctSegment4 : IfcFlowSegment4
    {
        private IfcDuctSegmentTypeEnum4? predefinedType;

        [EntityAttribute]
        public IfcDuctSegmentTypeEnum4? PredefinedType
        {
            get 
            { 
                return  this.predefinedType ; 
            }
            set
            { 
                this.predefinedType = value; 
            }    
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    [ComVisible(false)]
    public  class IfcDuctSegmentType4 : IfcFlowSegmentType4
    {
        private IfcDuctSegmentTypeEnum4? predefinedType;

        [EntityAttribute]
        public IfcDuctSegmentTypeEnum4? PredefinedType
        {
            get 
            { 
                return  this.predefinedType ; 
            }
            set
            { 
                this.predefinedType = value; 
            }    
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    [ComVisible(false)]
    public  class IfcDuctSilencer4 : IfcFlowTreatmentDevice4
    {
        private IfcDuctSilencerTypeEnum4? predefinedType;

        [EntityAttribute]
        public IfcDuctSilencerTypeEnum4? PredefinedType
        {
            get 
            { 
                return  this.predefinedType ; 
            }
            set
            { 
                this.predefinedType = value; 
            }    
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    [ComVisible(false)]
    public  class IfcDuctSilencerType4 : IfcFlowTreatmentDeviceType4
    {
        private IfcDuctSilencerTypeEnum4? predefinedType;

        [EntityAttribute]
        public IfcDuctSilencerTypeEnum4? PredefinedType
        {
            get 
            { 
                return  this.predefinedType ; 
            }
            set
            { 
                this.predefinedType = value; 
            }    
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    [ComVisible(false)]
    public  class IfcEdge4 : IfcTopologicalRepresentationItem4
    {
        private IfcVertex4 edgeStart;
        private IfcVertex4 edgeEnd;

        [EntityAttribute]
        public IfcVertex4 EdgeStart
        {
            get 
            { 
                return  this.edgeStart ; 
            }
            set
            { 
                this.edgeStart = value; 
            }    
        }

        [EntityAttribute]
        public IfcVertex4 EdgeEnd
        {
            get 
            { 
                return  this.edgeEnd ; 
            }
            set
            { 
                this.edgeEnd = value; 
            }    
        }

    }

    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator","1.0.0.0")]
    [ComVisible(false)]
    public  class IfcEdgeCurve4 : IfcEdge4
    {
        private IfcCurve4 edgeGeometry;
        private IfcBoolean4 sameSense;

        [EntityAttribute]
        public IfcCurve4 EdgeGeometry
        {
            get 
            { 
                return  this.edgeGeometry ; 
            }
            set
            { 
                this.edgeGeometry = value; 
            }    
        }

        [EntityAttribute]
        public IfcBoolean4 SameSense
        {
            get 
            { 
                return  this.sameSense ; 
            }
            set
            { 
                this.sameSense = value; 
            }    
        }

    }

}
