namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcReinforcingBarTypeEnum
	{
				ANCHORING,
				EDGE,
				LIGATURE,
				MAIN,
				PUNCHING,
				RING,
				SHEAR,
				SPACEBAR,
				STUD,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcReinforcingBarTypeEnum
