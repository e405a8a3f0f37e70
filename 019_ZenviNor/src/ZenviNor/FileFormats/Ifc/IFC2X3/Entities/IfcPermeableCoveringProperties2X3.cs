using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public class IfcPermeableCoveringProperties2X3 : IfcPropertySetDefinition2X3
{
	private IfcPermeableCoveringOperationEnum2X3? operationType;

	private IfcWindowPanelPositionEnum2X3? panelPosition;

	private IfcPositiveLengthMeasure2X3 frameDepth;

	private IfcPositiveLengthMeasure2X3 frameThickness;

	private IfcShapeAspect2X3 shapeAspectStyle;

	[EntityAttribute]
	public IfcPermeableCoveringOperationEnum2X3? OperationType
	{
		get
		{
			return operationType;
		}
		set
		{
			operationType = value;
		}
	}

	[EntityAttribute]
	public IfcWindowPanelPositionEnum2X3? PanelPosition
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

	[EntityAttribute]
	public IfcPositiveLengthMeasure2X3 FrameDepth
	{
		get
		{
			return frameDepth;
		}
		set
		{
			frameDepth = value;
		}
	}

	[EntityAttribute]
	public IfcPositiveLengthMeasure2X3 FrameThickness
	{
		get
		{
			return frameThickness;
		}
		set
		{
			frameThickness = value;
		}
	}

	[EntityAttribute]
	public IfcShapeAspect2X3 ShapeAspectStyle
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
