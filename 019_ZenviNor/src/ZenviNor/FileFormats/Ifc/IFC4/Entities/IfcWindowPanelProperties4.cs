using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
    /// <para>A set of properties exclusively applicable to windows, and defining dimensions and constraints pertaining to window panels.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
    public class IfcWindowPanelProperties4 : IfcPreDefinedPropertySet4
	{
		private IfcWindowPanelOperationEnum4? operationType;
		private IfcWindowPanelPositionEnum4? panelPosition;
		private IfcPositiveLengthMeasure4 frameDepth;
		private IfcPositiveLengthMeasure4 frameThickness;
		private IfcShapeAspect4 shapeAspectStyle;

		[EntityAttribute]
		public IfcWindowPanelOperationEnum4? OperationType { get => operationType; set => operationType = value; }
		[EntityAttribute]
		public IfcWindowPanelPositionEnum4? PanelPosition { get => panelPosition; set => panelPosition = value; }
		[EntityAttribute]
		public IfcPositiveLengthMeasure4 FrameDepth { get => frameDepth; set => frameDepth = value; }
		[EntityAttribute]
		public IfcPositiveLengthMeasure4 FrameThickness { get => frameThickness; set => frameThickness = value; }
		[EntityAttribute]
		public IfcShapeAspect4 ShapeAspectStyle { get => shapeAspectStyle; set => shapeAspectStyle = value; }
	}
}
