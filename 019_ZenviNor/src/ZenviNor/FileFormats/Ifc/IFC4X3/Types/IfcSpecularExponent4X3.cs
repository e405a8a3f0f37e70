using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")][ComVisibleAttribute(false)]
	public class IfcSpecularExponent4X3 : IIfcType
	{
        private double innerValue = 0.0;
        public double Value {
            get {
                return innerValue;
            }
            set {
                this.innerValue = value;
            }
        }
	}
}
