using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcRectangleProfileDef4X3 : IfcParameterizedProfileDef4X3, IRectangleProfileParameters, IIfcCoordinate, IProfileDefinition, IIfcEntity, IDrawingEntity
	{
		private IfcPositiveLengthMeasure4X3 xDim;
		private IfcPositiveLengthMeasure4X3 yDim;
		[EntityAttribute] public IfcPositiveLengthMeasure4X3 XDim { get { return xDim; } set { xDim = value; } }
		[EntityAttribute] public IfcPositiveLengthMeasure4X3 YDim { get { return yDim; } set { yDim = value; } }
		double IRectangleProfileParameters.GetXDim()
		{
			return XDim.Value.Value;
		}

		double IRectangleProfileParameters.GetYDim()
		{
			return YDim.Value.Value;
		}

		IIfcEntityWrapper IRectangleProfileParameters.GetRepresentation()
		{
			return Position;
		}
	}
}
