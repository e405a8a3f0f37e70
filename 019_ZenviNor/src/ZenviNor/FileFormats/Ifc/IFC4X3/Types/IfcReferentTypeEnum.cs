namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcReferentTypeEnum
	{
				BOUNDARY,
				INTERSECTION,
				KILOPOINT,
				LANDMARK,
				MILEPOINT,
				POSITION,
				REFERENCEMARKER,
				STATION,
				SUPERELEVATIONEVENT,
				WIDTHEVENT,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcReferentTypeEnum
