namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcDoorPanelProperties : IfcPreDefinedPropertySet
	{
		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure PanelDepth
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

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure panelDepth;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDoorPanelOperationEnum? PanelOperation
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

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDoorPanelOperationEnum? panelOperation;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure PanelWidth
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

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNormalisedRatioMeasure panelWidth;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDoorPanelPositionEnum? PanelPosition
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

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcDoorPanelPositionEnum? panelPosition;

		[zkb]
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

		private IfcShapeAspect shapeAspectStyle;
	}
}
