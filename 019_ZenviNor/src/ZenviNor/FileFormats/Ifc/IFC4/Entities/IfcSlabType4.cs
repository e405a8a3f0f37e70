using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
// ReSharper disable All

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities 
{
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcSlabType4: IfcBuildingElementType4
	{
	    IfcSlabTypeEnum4? predefinedType;
	    [EntityAttribute]
		public IfcSlabTypeEnum4? PredefinedType
	    {
	        get => predefinedType; 
            set => predefinedType = value;
	    }
	}
}
