namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcDoorLiningProperties : IfcPreDefinedPropertySet
	{
		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure LiningDepth
		{
			get
			{
				return liningDepth;
			}
			set
			{
				liningDepth = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure liningDepth;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure LiningThickness
		{
			get
			{
				return liningThickness;
			}
			set
			{
				liningThickness = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure liningThickness;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure ThresholdDepth
		{
			get
			{
				return thresholdDepth;
			}
			set
			{
				thresholdDepth = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure thresholdDepth;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure ThresholdThickness
		{
			get
			{
				return thresholdThickness;
			}
			set
			{
				thresholdThickness = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure thresholdThickness;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure TransomThickness
		{
			get
			{
				return transomThickness;
			}
			set
			{
				transomThickness = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcNonNegativeLengthMeasure transomThickness;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure TransomOffset
		{
			get
			{
				return transomOffset;
			}
			set
			{
				transomOffset = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure transomOffset;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure LiningOffset
		{
			get
			{
				return liningOffset;
			}
			set
			{
				liningOffset = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure liningOffset;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure ThresholdOffset
		{
			get
			{
				return thresholdOffset;
			}
			set
			{
				thresholdOffset = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure thresholdOffset;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure CasingThickness
		{
			get
			{
				return casingThickness;
			}
			set
			{
				casingThickness = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure casingThickness;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure CasingDepth
		{
			get
			{
				return casingDepth;
			}
			set
			{
				casingDepth = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcPositiveLengthMeasure casingDepth;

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

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure LiningToPanelOffsetX
		{
			get
			{
				return liningToPanelOffsetX;
			}
			set
			{
				liningToPanelOffsetX = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure liningToPanelOffsetX;

		[zkb]
		public ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure LiningToPanelOffsetY
		{
			get
			{
				return liningToPanelOffsetY;
			}
			set
			{
				liningToPanelOffsetY = value;
			}
		}

		private ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLengthMeasure liningToPanelOffsetY;
	}
}
