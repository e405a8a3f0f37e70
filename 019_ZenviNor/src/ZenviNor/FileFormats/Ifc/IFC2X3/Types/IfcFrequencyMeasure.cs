using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFrequencyMeasure : IIfcType
    {
        double _value;
        public double Value { get => _value; set => _value = value; }
    }
}
