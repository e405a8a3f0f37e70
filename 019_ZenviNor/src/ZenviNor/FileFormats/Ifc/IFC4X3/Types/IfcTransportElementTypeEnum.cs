namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcTransportElementTypeEnum
	{
				CRANEWAY,
				ELEVATOR,
				ESCALATOR,
				HAULINGGEAR,
				LIFTINGGEAR,
				MOVINGWALKWAY,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcTransportElementTypeEnum
