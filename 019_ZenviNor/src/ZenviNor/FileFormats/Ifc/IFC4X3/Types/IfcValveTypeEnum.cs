namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcValveTypeEnum
	{
				AIRRELEASE,
				ANTIVACUUM,
				CHANGEOVER,
				CHECK,
				COMMISSIONING,
				DIVERTING,
				DOUBLECHECK,
				DOUBLEREGULATING,
				DRAWOFFCOCK,
				FAUCET,
				FLUSHING,
				GASCOCK,
				GASTAP,
				ISOLATING,
				MIXING,
				PRESSUREREDUCING,
				PRESSURERELIEF,
				REGULATING,
				SAFETYCUTOFF,
				STEAMTRAP,
				STOPCOCK,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcValveTypeEnum
