namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types;

using System.CodeDom.Compiler;

	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]	
	public enum IfcSIUnitName
	{
				AMPERE,
				BECQUEREL,
				CANDELA,
				COULOMB,
				CUBIC_METRE,
				DEGREE_CELSIUS,
				FARAD,
				GRAM,
				GRAY,
				HENRY,
				HERTZ,
				JOULE,
				KELVIN,
				LUMEN,
				LUX,
				METRE,
				MOLE,
				NEWTON,
				OHM,
				PASCAL,
				RADIAN,
				SECOND,
				SIEMENS,
				SIEVERT,
				SQUARE_METRE,
				STERADIAN,
				TESLA,
				VOLT,
				WATT,
				WEBER,
	} // end IfcSIUnitName
