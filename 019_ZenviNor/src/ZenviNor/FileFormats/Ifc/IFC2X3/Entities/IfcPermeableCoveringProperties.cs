using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The engineering and manufacturing properties specific to permeable coverings, such as louvres and vents.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Definition from IAI: A pre-defined property set holding the engineering and manufacturing properties specific to permeable coverings. In a fashion similar to fillings for IfcOpeningElement, all instances of IfcPermeableCoveringProperties that apply shall be assigned to the IfcWindow.HasPropertySets.
    /// </para>
    /// <para>
    /// HISTORY: New entity in IFC2X2
    /// </para>
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcPermeableCoveringProperties : IfcPropertySetDefinition
    {
        private IfcPermeableCoveringOperationEnum? operationType;
        private IfcWindowPanelPositionEnum? panelPosition;
        private IfcPositiveLengthMeasure frameDepth;
        private IfcPositiveLengthMeasure frameThickness;
        private IfcShapeAspect shapeAspectStyle;

        /// <summary>
        /// Identifies the way that the window can be opened, the style of window operation from the convention list of PermeableCoveringOperationEnum.
        /// </summary>
        [zkb]
        public IfcPermeableCoveringOperationEnum? OperationType
        {
            get { return this.operationType; }
            set { this.operationType = value; }
        }

        /// <summary>
        /// Identifies the position of the panel within the overall window unit or grille, in terms of the convention list of WindowPanelPositionEnum.
        /// </summary>
        [zkb]
        public IfcWindowPanelPositionEnum? PanelPosition
        {
            get { return this.panelPosition; }
            set { this.panelPosition = value; }
        }

        /// <summary>
        /// Identifies the depth of the window set relative to the wall, used particularly when it is at the edge of the wall. The measurement is to the outside face only.
        /// </summary>
        [zkb]
        public IfcPositiveLengthMeasure FrameDepth
        {
            get { return this.frameDepth; }
            set { this.frameDepth = value; }
        }

        /// <summary>
        /// Identifies the thickness of the window frames, including any mullions and mullion/transoms.
        /// </summary>
        [zkb]
        public IfcPositiveLengthMeasure FrameThickness
        {
            get { return this.frameThickness; }
            set { this.frameThickness = value; }
        }

        /// <summary>
        /// Relates all instances of IfcShapeAspect to a given IfcPermeableCoveringProperties instance, which shall be present when a window style is being specified.
        /// </summary>
        [zkb]
        public IfcShapeAspect ShapeAspectStyle
        {
            get { return this.shapeAspectStyle; }
            set { this.shapeAspectStyle = value; }
        }

    }

}
