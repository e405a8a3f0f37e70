namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaMetadata;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using System.Linq.Expressions;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcStructuralLoadTemperature : IfcStructuralLoadStatic
	{
		private IfcThermodynamicTemperatureMeasure deltaTConstant;

		private IfcThermodynamicTemperatureMeasure deltaTY;

		private IfcThermodynamicTemperatureMeasure deltaTZ;

		[zkb()]
		public IfcThermodynamicTemperatureMeasure DeltaTConstant
		{
			get
			{
				return deltaTConstant;
			}
			set
			{
				deltaTConstant = value;
			}
		}

		[zkb()]
		public IfcThermodynamicTemperatureMeasure DeltaTY
		{
			get
			{
				return deltaTY;
			}
			set
			{
				deltaTY = value;
			}
		}

		[zkb()]
		public IfcThermodynamicTemperatureMeasure DeltaTZ
		{
			get
			{
				return deltaTZ;
			}
			set
			{
				deltaTZ = value;
			}
		}
	}
}
