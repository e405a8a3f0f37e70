/*
 * Holds the depth, operation, width ratio, position and shape aspect of one door panel on a
 * subclass of IfcPreDefinedPropertySet4X3. These are five independent properties, and each one
 * reads and writes its own private field directly.
 */
using V = ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
#pragma warning disable CS1591

	[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[global::System.Runtime.InteropServices.ComVisible(false)]
	public class IfcDoorPanelProperties4X3 : IfcPreDefinedPropertySet4X3
	{
		private V::IfcPositiveLengthMeasure4X3 panelDepth;
		[EntityAttribute]
		public V::IfcPositiveLengthMeasure4X3 PanelDepth { get => panelDepth;  set => panelDepth = value; }

		/// <summary>
		/// Operation and position are nullable enums, so a new instance reports null for both until
		/// they are set. Readers should check HasValue before using either value.
		/// </summary>
		private V::IfcDoorPanelOperationEnum4X3? panelOperation;
		[EntityAttribute]
		public V::IfcDoorPanelOperationEnum4X3? PanelOperation { get => panelOperation;  set => panelOperation = value; }

		private V::IfcNormalisedRatioMeasure4X3 panelWidth;
		[EntityAttribute]
		public V::IfcNormalisedRatioMeasure4X3 PanelWidth { get => panelWidth;  set => panelWidth = value; }

		private V::IfcDoorPanelPositionEnum4X3? panelPosition;
		[EntityAttribute]
		public V::IfcDoorPanelPositionEnum4X3? PanelPosition { get => panelPosition;  set => panelPosition = value; }

		private IfcShapeAspect4X3 shapeAspectStyle;
		[EntityAttribute]
		public IfcShapeAspect4X3 ShapeAspectStyle { get => shapeAspectStyle;  set => shapeAspectStyle = value; }
	}
}
#pragma warning restore CS1591
