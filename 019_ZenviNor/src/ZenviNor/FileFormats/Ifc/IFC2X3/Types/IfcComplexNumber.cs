using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcComplexNumber : IIfcType
    {
        IfcCollection<double> _value;
        [Type(ElementType = typeof(double))]
        public IfcCollection<double> Value { get => _value; set => _value = value; }
    }
}
