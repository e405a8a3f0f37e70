namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcSlabTypeEnum
	{
				APPROACH_SLAB,
				BASESLAB,
				FLOOR,
				LANDING,
				PAVING,
				ROOF,
				SIDEWALK,
				TRACKSLAB,
				WEARING,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcSlabTypeEnum
