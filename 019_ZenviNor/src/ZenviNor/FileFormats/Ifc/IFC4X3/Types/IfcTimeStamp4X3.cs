using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")][ComVisibleAttribute(false)]
	public class IfcTimeStamp4X3 : IIfcType
	{
        private long innerValue = 0L;
        public long Value {
            get {
                return innerValue;
            }
            set {
                this.innerValue = value;
            }
        }
	}
}
