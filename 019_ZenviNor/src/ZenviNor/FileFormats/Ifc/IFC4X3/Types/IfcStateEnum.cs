namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcStateEnum
	{
				LOCKED,
				READONLY,
				READONLYLOCKED,
				READWRITE,
				READWRITELOCKED,
	} // end IfcStateEnum
