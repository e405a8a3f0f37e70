namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcTendonConduitTypeEnum
	{
				COUPLER,
				DIABOLO,
				DUCT,
				GROUTING_DUCT,
				TRUMPET,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcTendonConduitTypeEnum
