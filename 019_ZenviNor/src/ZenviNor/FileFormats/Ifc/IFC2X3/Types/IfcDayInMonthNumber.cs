using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDayInMonthNumber : IIfcType
    {
        long _value;
        public long Value { get => _value; set => _value = value; }
    }
}
