using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc;
using YuzuValidation;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public class IfcWindowLiningProperties : IfcPreDefinedPropertySet
{
	private IfcPositiveLengthMeasure liningDepth;
	private IfcNonNegativeLengthMeasure liningThickness;
	private IfcNonNegativeLengthMeasure transomThickness;
	private IfcNonNegativeLengthMeasure mullionThickness;
	private IfcNormalisedRatioMeasure firstTransomOffset;
	private IfcNormalisedRatioMeasure secondTransomOffset;
	private IfcNormalisedRatioMeasure firstMullionOffset;
	private IfcNormalisedRatioMeasure secondMullionOffset;
	private IfcShapeAspect shapeAspectStyle;
	private IfcLengthMeasure liningOffset;
	private IfcLengthMeasure liningToPanelOffsetX;
	private IfcLengthMeasure liningToPanelOffsetY;
	
	[ValidateYuzu]
	public IfcPositiveLengthMeasure LiningDepth
	{
		get { return liningDepth;  }
		set { liningDepth = value; }
	}
	
	[ValidateYuzu]
	public IfcNonNegativeLengthMeasure LiningThickness
	{
		get { return liningThickness;  }
		set { liningThickness = value; }
	}
	
	[ValidateYuzu]
	public IfcNonNegativeLengthMeasure TransomThickness
	{
		get { return transomThickness;  }
		set { transomThickness = value; }
	}
	
	[ValidateYuzu]
	public IfcNonNegativeLengthMeasure MullionThickness
	{
		get { return mullionThickness;  }
		set { mullionThickness = value; }
	}
	
	[ValidateYuzu]
	public IfcNormalisedRatioMeasure FirstTransomOffset
	{
		get { return firstTransomOffset;  }
		set { firstTransomOffset = value; }
	}
	
	[ValidateYuzu]
	public IfcNormalisedRatioMeasure SecondTransomOffset
	{
		get { return secondTransomOffset;  }
		set { secondTransomOffset = value; }
	}
	
	[ValidateYuzu]
	public IfcNormalisedRatioMeasure FirstMullionOffset
	{
		get { return firstMullionOffset;  }
		set { firstMullionOffset = value; }
	}
	
	[ValidateYuzu]
	public IfcNormalisedRatioMeasure SecondMullionOffset
	{
		get { return secondMullionOffset;  }
		set { secondMullionOffset = value; }
	}
	
	[ValidateYuzu]
	public IfcShapeAspect ShapeAspectStyle
	{
		get { return shapeAspectStyle;  }
		set { shapeAspectStyle = value; }
	}
	
	[ValidateYuzu]
	public IfcLengthMeasure LiningOffset
	{
		get { return liningOffset;  }
		set { liningOffset = value; }
	}
	
	[ValidateYuzu]
	public IfcLengthMeasure LiningToPanelOffsetX
	{
		get { return liningToPanelOffsetX;  }
		set { liningToPanelOffsetX = value; }
	}
	
	[ValidateYuzu]
	public IfcLengthMeasure LiningToPanelOffsetY
	{
		get { return liningToPanelOffsetY;  }
		set { liningToPanelOffsetY = value; }
	}
}

}
