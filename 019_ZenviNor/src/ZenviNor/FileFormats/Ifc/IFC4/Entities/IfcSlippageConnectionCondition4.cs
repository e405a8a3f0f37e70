using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
// ReSharper disable All

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities 
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSlippageConnectionCondition4: IfcStructuralConnectionCondition4
	{
	    Types.IfcLengthMeasure4 slippageX;
	    Types.IfcLengthMeasure4 slippageY;
	    Types.IfcLengthMeasure4 slippageZ;
	    [EntityAttribute]
		public Types.IfcLengthMeasure4 SlippageX
	    {
	        get => slippageX; 
            set => slippageX = value;
	    }
	    [EntityAttribute]
		public Types.IfcLengthMeasure4 SlippageY
	    {
	        get => slippageY; 
            set => slippageY = value;
	    }
	    [EntityAttribute]
		public Types.IfcLengthMeasure4 SlippageZ
	    {
	        get => slippageZ; 
            set => slippageZ = value;
	    }
	}
}
