using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.Serialize;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcDoorPanelProperties : IfcPropertySetDefinition
	{
		private IfcPositiveLengthMeasure panelDepth;
		private IfcDoorPanelOperationEnum? panelOperation;
		private IfcNormalisedRatioMeasure panelWidth;
		private IfcDoorPanelPositionEnum? panelPosition;
		private IfcShapeAspect shapeAspectStyle;
		[KeyAttribute]
		public IfcPositiveLengthMeasure PanelDepth
		{
			get
			{
				return panelDepth;
			}
			set
			{
				panelDepth = value;
			}
		}
		[KeyAttribute]
		public IfcDoorPanelOperationEnum? PanelOperation
		{
			get
			{
				return panelOperation;
			}
			set
			{
				panelOperation = value;
			}
		}
		[KeyAttribute]
		public IfcNormalisedRatioMeasure PanelWidth
		{
			get
			{
				return panelWidth;
			}
			set
			{
				panelWidth = value;
			}
		}
		[KeyAttribute]
		public IfcDoorPanelPositionEnum? PanelPosition
		{
			get
			{
				return panelPosition;
			}
			set
			{
				panelPosition = value;
			}
		}
		[KeyAttribute]
		public IfcShapeAspect ShapeAspectStyle
		{
			get
			{
				return shapeAspectStyle;
			}
			set
			{
				shapeAspectStyle = value;
			}
		}
	}
}
