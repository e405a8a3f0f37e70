namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    // A set of occurrence attributes specific for the window panel. In addition to these occurrence-based properties, a window panel also has a set of type-based attributes (in IfcWindowPanelType) and a eventual shape representation (defining the outer boundary as such).

    // 33 StartE3-Entity-Starts/E3-entities/IfcWindowPanelProperties.xmlz

    // **Definition from IAI:*** A set of occurrence attributes specific for the window panel. Please refer to http://www.iai-tech.org/ifc/sln/file5062.htm> for an explanation on the change of the element names of IFC Release 2.0 and IFC Release 1.5.1.
    //
    //In addition to these occurrence-based properties, a window panel also has a set of type-based attributes (in IfcWindowPanelType) and a eventual shape representation (defining the outer boundary as such).

    // 33 EndE3-Entity-Starts/E3-entities/IfcWindowPanelProperties.xmlz
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcWindowPanelProperties : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPropertySetDefinition
    {
        /// <summary>
        /// Operation of the window panel.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcWindowPanelOperationEnum? OperationType
        {
            get;
            set;
        }

        /// <summary>
        /// Position of the panel in case of multiple panels in the window type.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcWindowPanelPositionEnum? PanelPosition
        {
            get;
            set;
        }

        /// <summary>
        /// The depth of the frame, where in case of sliding windows, the depth is half of the overall frame depth.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure FrameDepth
        {
            get;
            set;
        }

        /// <summary>
        /// The thickness of the frame.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveLengthMeasure FrameThickness
        {
            get;
            set;
        }

        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcShapeAspect ShapeAspectStyle
        {
            get;
            set;
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
