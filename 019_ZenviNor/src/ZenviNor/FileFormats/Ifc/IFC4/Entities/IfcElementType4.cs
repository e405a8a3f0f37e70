using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcElementType4 : IfcTypeProduct4 
    {
        private IfcLabel4 _elementType;

        [EntityAttribute]
        public IfcLabel4 ElementType { get => _elementType; set => _elementType = value; }
    }
}
