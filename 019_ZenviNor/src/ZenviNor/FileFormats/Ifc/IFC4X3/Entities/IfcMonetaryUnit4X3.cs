using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcMonetaryUnit4X3 : IfcEntityBase
    {
        private IfcLabel4X3 currency;

        [EntityAttribute]
        public IfcLabel4X3 Currency
        {
            get { return currency; }
            set { currency = value; }
        }
    }
}
