namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcSequenceEnum
	{
				FINISH_FINISH,
				FINISH_START,
				START_FINISH,
				START_START,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcSequenceEnum
