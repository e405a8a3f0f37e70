using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// IfcPermeableCoveringProperties defines the common properties for permeable coverings (membranes, screens, 
	/// gratings, grills, trash racks and the like).
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPermeableCoveringProperties : IfcPreDefinedPropertySet													
	{
		private IfcPermeableCoveringOperationEnum? operationType;
		private IfcWindowPanelPositionEnum? panelPosition;
		private IfcPositiveLengthMeasure frameDepth;
		private IfcPositiveLengthMeasure frameThickness;
		private IfcShapeAspect shapeAspectStyle;
		/// <summary>
		/// Get or set OperationType attribute of IfcPermeableCoveringProperties entity
		/// <para> The operation type of the permeable covering.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcPermeableCoveringOperationEnum? OperationType
		{
			get { return this.operationType; }
			set { this.operationType = value; }
		}
		/// <summary>
		/// Get or set PanelPosition attribute of IfcPermeableCoveringProperties entity
		/// <para> In the case of a permeable covering assembly, the panel position is identified relative to the frame.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcWindowPanelPositionEnum? PanelPosition
		{
			get { return this.panelPosition; }
			set { this.panelPosition = value; }
		}
		/// <summary>
		/// Get or set FrameDepth attribute of IfcPermeableCoveringProperties entity
		/// <para> The frame depth of the permeable covering.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcPositiveLengthMeasure FrameDepth
		{
			get { return this.frameDepth; }
			set { this.frameDepth = value; }
		}
		/// <summary>
		/// Get or set FrameThickness attribute of IfcPermeableCoveringProperties entity
		/// <para> The frame thickness of the permeable covering.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcPositiveLengthMeasure FrameThickness
		{
			get { return this.frameThickness; }
			set { this.frameThickness = value; }
		}
		/// <summary>
		/// Get or set ShapeAspectStyle attribute of IfcPermeableCoveringProperties entity
		/// <para> The shape aspect of the permeable covering, corresponding to the assembly structure.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcShapeAspect ShapeAspectStyle
		{
			get { return this.shapeAspectStyle; }
			set { this.shapeAspectStyle = value; }
		}
	}
}
