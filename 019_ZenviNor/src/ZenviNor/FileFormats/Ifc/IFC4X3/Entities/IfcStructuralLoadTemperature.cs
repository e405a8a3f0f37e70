using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// A temperature load generates a thermal effect, such as is caused by a change in temperature.
	///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcStructuralLoadTemperature : IfcStructuralLoadStatic
    {
        private IfcThermodynamicTemperatureMeasure deltaTConstant;

		/// <summary>
		/// Applied uniform temperature change
		///</summary>
        [zkb]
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
        private IfcThermodynamicTemperatureMeasure deltaTY;

		/// <summary>
		/// Applied temperature gradient about the local YY axis.
		///</summary>
        [zkb]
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
        private IfcThermodynamicTemperatureMeasure deltaTZ;

		/// <summary>
		/// Applied temperature gradient about the local zz axis.
		///</summary>
        [zkb]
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
} // namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
