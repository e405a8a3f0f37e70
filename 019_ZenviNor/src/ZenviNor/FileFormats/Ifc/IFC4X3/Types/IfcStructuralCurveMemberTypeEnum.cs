namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcStructuralCurveMemberTypeEnum
	{
				CABLE,
				COMPRESSION_MEMBER,
				PIN_JOINED_MEMBER,
				RIGID_JOINED_MEMBER,
				TENSION_MEMBER,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcStructuralCurveMemberTypeEnum
