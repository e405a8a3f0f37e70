using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBoolean : IIfcType
    {
        bool _value;
        public bool Value { get => _value; set => _value = value; }
    }
}
