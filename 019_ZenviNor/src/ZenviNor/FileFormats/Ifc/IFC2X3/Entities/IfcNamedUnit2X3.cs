using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{

	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcNamedUnit2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcEntityBase
	{

		private ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDimensionalExponents2X3 dimensions;

		private System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnitEnum2X3> unitType;

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDimensionalExponents2X3 Dimensions
		{
			get
			{
				return this.dimensions;
			}
			set
			{
				this.dimensions = value;
			}
		}

		[EntityAttribute]
		public System.Nullable<ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcUnitEnum2X3> UnitType
		{
			get
			{
				return this.unitType;
			}
			set
			{
				this.unitType = value;
			}
		}
	}
}
