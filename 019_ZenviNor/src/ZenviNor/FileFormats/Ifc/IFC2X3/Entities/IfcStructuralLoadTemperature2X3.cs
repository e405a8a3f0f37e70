using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
	public class IfcStructuralLoadTemperature2X3 : IfcStructuralLoadStatic2X3
	{
		IfcThermodynamicTemperatureMeasure2X3 fzda;

		[EntityAttribute]
		public IfcThermodynamicTemperatureMeasure2X3 DeltaT_Constant { get => (fzda); set => (fzda) = value; }

        IfcThermodynamicTemperatureMeasure2X3 fzdb;

		[EntityAttribute]
		public IfcThermodynamicTemperatureMeasure2X3 DeltaT_Y { get => (fzdb); set => (fzdb) = value; }

        IfcThermodynamicTemperatureMeasure2X3 fzdc;

		[EntityAttribute]
		public IfcThermodynamicTemperatureMeasure2X3 DeltaT_Z { get => (fzdc); set => (fzdc) = value; }
	}

} // namespace
