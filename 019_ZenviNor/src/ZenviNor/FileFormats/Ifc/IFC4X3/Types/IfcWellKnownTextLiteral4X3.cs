using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")][ComVisibleAttribute(false)]
	public class IfcWellKnownTextLiteral4X3 : IIfcType
	{
        private string innerValue;
        public string Value {
            get {
                return innerValue;
            }
            set {
                this.innerValue = value;
            }
        }
	}
}
