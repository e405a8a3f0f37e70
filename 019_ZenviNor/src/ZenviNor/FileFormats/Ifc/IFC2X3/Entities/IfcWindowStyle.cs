namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    // Windowstyle defines common characteristics of IfcWindows which, in addition, may be associated common IfcWindowPanels and IfcWindowLinings.

    // 33 StartE3-Entity-Starts/E3-entities/IfcWindowStyle.xmlz

    // **Definition from IAI:*** Windowstyle defines common characteristics of IfcWindows which, in addition, may be associated common IfcWindowPanels and IfcWindowLinings.

    // 33 EndE3-Entity-Starts/E3-entities/IfcWindowStyle.xmlz
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcWindowStyle : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcTypeProduct
    {
        /// <summary>
        /// Overall construction type for the window.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcWindowStyleConstructionEnum? ConstructionType
        {
            get;
            set;
        }

        /// <summary>
        /// Operation type for the window (e.g. how the panel operates).
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcWindowStyleOperationEnum? OperationType
        {
            get;
            set;
        }

        /// <summary>
        /// No...of panels - optional or not specified in the window type declaration (attribute OperationType). If the overall window has been sized to occupy the wall opening, this, instead of slicing up the wall opening for intermediate panels, will yield transom and mullion (vertical, horizontal) models within the window component.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public bool ParameterTakesPrecedence
        {
            get;
            set;
        }

        /// <summary>
        /// Whether the window unit might be be sized at all.
        /// </summary>
        [ZenviNor.FileFormats.Ifc.IFCAttributes.IfcAttribute]
        public bool Sizeable
        {
            get;
            set;
        }
    }
} // namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
