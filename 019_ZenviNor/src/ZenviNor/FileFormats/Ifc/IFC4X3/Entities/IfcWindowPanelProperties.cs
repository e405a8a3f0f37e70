using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using YuzuValidation;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcWindowPanelProperties : IfcPreDefinedPropertySet
{
	private IfcWindowPanelOperationEnum? operationType;
	private IfcWindowPanelPositionEnum? panelPosition;
	private IfcPositiveLengthMeasure frameDepth;
	private IfcPositiveLengthMeasure frameThickness;
	private IfcShapeAspect shapeAspectStyle;
	
	[ValidateYuzu]
	public IfcWindowPanelOperationEnum? OperationType
	{
		get { return operationType;  }
		set { operationType = value; }
	}
	
	[ValidateYuzu]
	public IfcWindowPanelPositionEnum? PanelPosition
	{
		get { return panelPosition;  }
		set { panelPosition = value; }
	}
	
	[ValidateYuzu]
	public IfcPositiveLengthMeasure FrameDepth
	{
		get { return frameDepth;  }
		set { frameDepth = value; }
	}
	
	[ValidateYuzu]
	public IfcPositiveLengthMeasure FrameThickness
	{
		get { return frameThickness;  }
		set { frameThickness = value; }
	}
	
	[ValidateYuzu]
	public IfcShapeAspect ShapeAspectStyle
	{
		get { return shapeAspectStyle;  }
		set { shapeAspectStyle = value; }
	}
}

}
