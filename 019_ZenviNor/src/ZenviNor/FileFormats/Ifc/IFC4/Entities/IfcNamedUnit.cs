using System;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.StepParser;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcNamedUnit : Entities.IfcEntityBase
	{
		IfcDimensionalExponents dimensions;
		/// <summary>
		/// The dimensional exponents of the unit.
		/// </summary>
		[FromParserAttribute]
		public IfcDimensionalExponents Dimensions
		{
			get
			{
				return dimensions; 
			}
			set
			{
				dimensions = value; 
			}
		}

		System.Nullable<IfcUnitEnum> unitType;
		/// <summary>
		/// The type of the unit to be defined (IfcUnitEnum).
		/// </summary>
		[FromParserAttribute]
		public IfcUnitEnum? UnitType
		{
			get
			{
				return unitType; 
			}
			set
			{
				unitType = value; 
			}
		}

	}
}
