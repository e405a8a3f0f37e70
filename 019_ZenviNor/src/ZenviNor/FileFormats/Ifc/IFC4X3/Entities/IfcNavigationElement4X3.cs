using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcNavigationElement4X3 : IfcBuiltElement4X3
    {
        private IfcNavigationElementTypeEnum4X3? predefinedType;

        [EntityAttribute]
        public IfcNavigationElementTypeEnum4X3? PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }
    }
}
