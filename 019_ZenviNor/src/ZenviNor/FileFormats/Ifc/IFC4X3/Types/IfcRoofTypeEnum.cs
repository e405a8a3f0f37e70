namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcRoofTypeEnum
	{
				BARREL_ROOF,
				BUTTERFLY_ROOF,
				DOME_ROOF,
				FLAT_ROOF,
				FREEFORM,
				GABLE_ROOF,
				GAMBREL_ROOF,
				HIPPED_GABLE_ROOF,
				HIP_ROOF,
				MANSARD_ROOF,
				PAVILION_ROOF,
				RAINBOW_ROOF,
				SHED_ROOF,
				USERDEFINED,
				NOTDEFINED,
	} // end IfcRoofTypeEnum
