using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
	[ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDoorPanelProperties2X3 : IfcPropertySetDefinition2X3 {
        #region Private Fields
        private IfcPositiveLengthMeasure2X3 panelDepth; //:IfcPositiveLengthMeasure
        private IfcDoorPanelOperationEnum2X3? panelOperation; //:OPTIONAL IfcDoorPanelOperationEnum
        private IfcNormalisedRatioMeasure2X3 panelWidth; //:IfcNormalisedRatioMeasure
        private IfcDoorPanelPositionEnum2X3? panelPosition; //:OPTIONAL IfcDoorPanelPositionEnum
        private IfcShapeAspect2X3 shapeAspectStyle; //:IfcShapeAspect        

#endregion

#region Public Properties
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 PanelDepth {
            get { return panelDepth; } 
            set { panelDepth = value; }
        }

        [EntityAttribute]
        public IfcDoorPanelOperationEnum2X3? PanelOperation {
            get { return panelOperation; } 
            set { panelOperation = value; }
        }

        [EntityAttribute]
        public IfcNormalisedRatioMeasure2X3 PanelWidth {
            get { return panelWidth; } 
            set { panelWidth = value; }
        }

        [EntityAttribute]
        public IfcDoorPanelPositionEnum2X3? PanelPosition {
            get { return panelPosition; } 
            set { panelPosition = value; }
        }

        [EntityAttribute]
        public IfcShapeAspect2X3 ShapeAspectStyle {
            get { return shapeAspectStyle; } 
            set { shapeAspectStyle = value; }
        }

#endregion

#region Constructors
        public IfcDoorPanelProperties2X3() {}

        #endregion
    }
}
