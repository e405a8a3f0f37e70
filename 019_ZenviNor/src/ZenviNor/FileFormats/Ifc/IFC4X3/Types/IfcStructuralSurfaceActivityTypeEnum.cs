namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcStructuralSurfaceActivityTypeEnum
	{
				BILINEAR,
				CONST,
				DISCRETE,
				ISOCONTOUR,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcStructuralSurfaceActivityTypeEnum
