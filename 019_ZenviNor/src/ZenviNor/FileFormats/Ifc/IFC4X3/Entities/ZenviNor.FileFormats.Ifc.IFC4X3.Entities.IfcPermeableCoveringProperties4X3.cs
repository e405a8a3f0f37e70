namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
    /// <summary>
    /// IFC4X3 entity that is represented by IfcPermeableCoveringProperties.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcPermeableCoveringProperties4X3 : IfcPreDefinedPropertySet4X3
    {
        private System.Nullable<IfcPermeableCoveringOperationEnum4X3> operationType;

        private System.Nullable<IfcWindowPanelPositionEnum4X3> panelPosition;

        private IfcPositiveLengthMeasure4X3 frameDepth;

        private IfcPositiveLengthMeasure4X3 frameThickness;

        private IfcShapeAspect4X3 shapeAspectStyle;

        /// <summary>
        /// Gets or sets the OperationType property value.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcPermeableCoveringOperationEnum4X3> OperationType
        {
            get
            {
                return this.operationType;
            }
            set
            {
                this.operationType = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the PanelPosition property value.
        /// </summary>
        [EntityAttribute]
        public System.Nullable<IfcWindowPanelPositionEnum4X3> PanelPosition
        {
            get
            {
                return this.panelPosition;
            }
            set
            {
                this.panelPosition = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the FrameDepth property value.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 FrameDepth
        {
            get
            {
                return this.frameDepth;
            }
            set
            {
                this.frameDepth = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the FrameThickness property value.
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4X3 FrameThickness
        {
            get
            {
                return this.frameThickness;
            }
            set
            {
                this.frameThickness = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the ShapeAspectStyle property value.
        /// </summary>
        [EntityAttribute]
        public IfcShapeAspect4X3 ShapeAspectStyle
        {
            get
            {
                return this.shapeAspectStyle;
            }
            set
            {
                this.shapeAspectStyle = value;
            }
        }
    }
}
