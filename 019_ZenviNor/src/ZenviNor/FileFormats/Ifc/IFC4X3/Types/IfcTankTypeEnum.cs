namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcTankTypeEnum
	{
				BASIN,
				BREAKPRESSURE,
				EXPANSION,
				FEEDANDEXPANSION,
				OILRETENTIONTRAY,
				PRESSUREVESSEL,
				STORAGE,
				VESSEL,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcTankTypeEnum
