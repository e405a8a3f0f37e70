using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcSIUnit4 : IfcNamedUnit4
    {

        private IfcSIPrefix4? prefix;
        private IfcSIUnitName4? name;


        [EntityAttribute]
        public IfcSIPrefix4? Prefix
        {
            get { return this.prefix; }
            set { this.prefix = value; }
        }
        [EntityAttribute]
        public IfcSIUnitName4? Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
    }
}
