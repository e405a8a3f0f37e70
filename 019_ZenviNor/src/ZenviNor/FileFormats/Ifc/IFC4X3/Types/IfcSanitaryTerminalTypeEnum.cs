namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcSanitaryTerminalTypeEnum
	{
				BATH,
				BIDET,
				CISTERN,
				SANITARYFOUNTAIN,
				SHOWER,
				SINK,
				TOILETPAN,
				URINAL,
				WASHHANDBASIN,
				WCSEAT,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcSanitaryTerminalTypeEnum
