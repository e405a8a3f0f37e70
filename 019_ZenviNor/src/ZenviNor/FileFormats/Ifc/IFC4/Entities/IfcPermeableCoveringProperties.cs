namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor;
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4;
    using ZenviNor.FileFormats.Ifc.IFC4.Entities;
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Reader;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using ZenviNor.FileFormats.Ifc.IFC4.Writer;
    using System.CodeDom.Compiler;

    /// <summary>
    /// IfcPermeableCoveringProperties
    /// </summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPermeableCoveringProperties : IfcPreDefinedPropertySet
    {
        private IfcPermeableCoveringOperationEnum? operationType;
        private IfcWindowPanelPositionEnum? panelPosition;
        private IfcPositiveLengthMeasure frameDepth;
        private IfcPositiveLengthMeasure frameThickness;
        private IfcShapeAspect shapeAspectStyle;

        [IfcEntityMemberAttribute]
        public IfcPermeableCoveringOperationEnum? OperationType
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

        [IfcEntityMemberAttribute]
        public IfcWindowPanelPositionEnum? PanelPosition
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

        [IfcEntityMemberAttribute]
        public IfcPositiveLengthMeasure FrameDepth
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

        [IfcEntityMemberAttribute]
        public IfcPositiveLengthMeasure FrameThickness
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

        [IfcEntityMemberAttribute]
        public IfcShapeAspect ShapeAspectStyle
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
