namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcRampTypeEnum
	{
				HALF_TURN_RAMP,
				QUARTER_TURN_RAMP,
				SPIRAL_RAMP,
				STRAIGHT_RUN_RAMP,
				TWO_QUARTER_TURN_RAMP,
				TWO_STRAIGHT_RUN_RAMP,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcRampTypeEnum
