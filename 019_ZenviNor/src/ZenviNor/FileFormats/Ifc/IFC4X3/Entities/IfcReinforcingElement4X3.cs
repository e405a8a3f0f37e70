using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcReinforcingElement4X3 : IfcElementComponent4X3
    { 
        private IfcLabel4X3 steelGrade;
        [EntityAttribute]
		public IfcLabel4X3 SteelGrade {
			get {
				return this.steelGrade;
			}
			set {
                this.steelGrade = value;
			}
		}
    }
}
