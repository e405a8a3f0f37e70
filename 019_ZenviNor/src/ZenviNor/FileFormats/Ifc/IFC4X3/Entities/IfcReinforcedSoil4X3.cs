using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcReinforcedSoil4X3 : IfcEarthworksElement4X3
    { 
        private IfcReinforcedSoilTypeEnum4X3? predefinedType;
        [EntityAttribute]
		public IfcReinforcedSoilTypeEnum4X3? PredefinedType {
			get {
				return this.predefinedType;
			}
			set {
                this.predefinedType = value;
			}
		}
    }
}
