using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.ModelProperties;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcNamedUnit : IfcEntityBase
	{
		private IfcDimensionalExponents dimensions;
		private IfcUnitEnum? unitType = null;

		/// <summary>
		/// IfcNamedUnit.Dimensions, type IfcDimensionalExponents
		/// </summary>
		[ModelProperty]
		public IfcDimensionalExponents Dimensions
		{
			get { return this.dimensions; }
			set { this.dimensions = value; }
		}

		/// <summary>
		/// IfcNamedUnit.UnitType, type IfcUnitEnum
		/// </summary>
		[ModelProperty]
		public IfcUnitEnum? UnitType
		{
			get { return this.unitType; }
			set { this.unitType = value; }
		}

	} // class IfcNamedUnit
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities namespace
