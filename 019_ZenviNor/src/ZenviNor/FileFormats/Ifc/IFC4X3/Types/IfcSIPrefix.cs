namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcSIPrefix
	{
				ATTO,
				CENTI,
				DECA,
				DECI,
				EXA,
				FEMTO,
				GIGA,
				HECTO,
				KILO,
				MEGA,
				MICRO,
				MILLI,
				NANO,
				PETA,
				PICO,
				TERA,
	} // end IfcSIPrefix
