namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcVibrationDamperTypeEnum
	{
				AXIAL_YIELD,
				BENDING_YIELD,
				FRICTION,
				RUBBER,
				SHEAR_YIELD,
				VISCOUS,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcVibrationDamperTypeEnum
