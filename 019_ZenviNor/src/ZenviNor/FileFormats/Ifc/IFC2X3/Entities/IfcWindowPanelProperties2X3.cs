using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Lookup Documentation: IfcWindowPanelProperties specifies a set of parameters defining an individual panel of a window. It has an attached shape representation providing shape aspect information such as sweep curve, profile, sweep-direction and sections
    /// </summary>
    [ComVisible(false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcWindowPanelProperties2X3 :  IfcPropertySetDefinition2X3
    {
        private System.Nullable<IfcWindowPanelOperationEnum2X3> operationType;		//OPTIONAL IfcWindowPanelOperationEnum
        private System.Nullable<IfcWindowPanelPositionEnum2X3> panelPosition;		//OPTIONAL IfcWindowPanelPositionEnum
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 frameDepth;		//OPTIONAL IfcPositiveLengthMeasure
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 frameThickness;		//OPTIONAL IfcPositiveLengthMeasure
        private IfcShapeAspect2X3 shapeAspectStyle;		//OPTIONAL IfcShapeAspect

        [EntityAttribute]
        public System.Nullable<IfcWindowPanelOperationEnum2X3> OperationType
        {
            get { return this.operationType; }
            set { this.operationType = value; }
        }

        [EntityAttribute]
        public System.Nullable<IfcWindowPanelPositionEnum2X3> PanelPosition
        {
            get { return this.panelPosition; }
            set { this.panelPosition = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 FrameDepth
        {
            get { return this.frameDepth; }
            set { this.frameDepth = value; }
        }

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure2X3 FrameThickness
        {
            get { return this.frameThickness; }
            set { this.frameThickness = value; }
        }

        [EntityAttribute]
        public IfcShapeAspect2X3 ShapeAspectStyle
        {
            get { return this.shapeAspectStyle; }
            set { this.shapeAspectStyle = value; }
        }
    }
}
