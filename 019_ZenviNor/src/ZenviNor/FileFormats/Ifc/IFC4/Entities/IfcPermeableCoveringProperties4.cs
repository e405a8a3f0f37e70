using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcPermeableCoveringProperties4 : IfcPreDefinedPropertySet4
    {
        #region Fields
        
        private IfcPermeableCoveringOperationEnum4? operationType;
        
        private IfcWindowPanelPositionEnum4? panelPosition;
        
        private IfcPositiveLengthMeasure4 frameDepth;
        
        private IfcPositiveLengthMeasure4 frameThickness;
        
        private IfcShapeAspect4 shapeAspectStyle;
        #endregion
        
        #region Properties
        [EntityAttribute]
        public IfcPermeableCoveringOperationEnum4? OperationType
        {
            get
            {
                return operationType;
            }
            set
            {
                operationType = value;
            }
        }
        
        [EntityAttribute]
        public IfcWindowPanelPositionEnum4? PanelPosition
        {
            get
            {
                return panelPosition;
            }
            set
            {
                panelPosition = value;
            }
        }
        
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 FrameDepth
        {
            get
            {
                return frameDepth;
            }
            set
            {
                frameDepth = value;
            }
        }
        
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 FrameThickness
        {
            get
            {
                return frameThickness;
            }
            set
            {
                frameThickness = value;
            }
        }
        
        [EntityAttribute]
        public IfcShapeAspect4 ShapeAspectStyle
        {
            get
            {
                return shapeAspectStyle;
            }
            set
            {
                shapeAspectStyle = value;
            }
        }
        #endregion
    }
}
