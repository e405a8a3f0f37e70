using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0"), ComVisible(false)]
	public class IfcRectangleProfileDef2X3 : IfcParameterizedProfileDef2X3, IRectangleProfileParameters, IDimensionedProfile, IProfileDefinition, IIfcEntity, IDrawingEntity
	{
		private IfcPositiveLengthMeasure2X3 xDim;
		private IfcPositiveLengthMeasure2X3 yDim;
		double IRectangleProfileParameters.ReadXDimension() { return XDim.Value.Value; }
		double IRectangleProfileParameters.ReadYDimension() { return YDim.Value.Value; }
		
		IIfcEntityWrapper IRectangleProfileParameters.ReadPosition() { return Position; }
		
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure2X3 XDim
		{
			
			get
			{
				return xDim;
			}
			
			set
			{
				xDim = value;
			}
			
			
		}
		
		
		
		[EntityAttribute]
		public IfcPositiveLengthMeasure2X3 YDim
		{
			
			get
			{
				return yDim;
			}
			
			set
			{
				yDim = value;
			}
			
			
		}
	}
}
