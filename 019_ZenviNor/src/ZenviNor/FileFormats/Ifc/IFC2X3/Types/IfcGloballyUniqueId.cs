using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcGloballyUniqueId : IIfcType
    {
        string _value;
        public string Value { get => _value; set => _value = value; }
    }
}
