namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcStructuralCurveActivityTypeEnum
	{
				CONST,
				DISCRETE,
				EQUIDISTANT,
				LINEAR,
				PARABOLA,
				POLYGONAL,
				SINUS,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcStructuralCurveActivityTypeEnum
