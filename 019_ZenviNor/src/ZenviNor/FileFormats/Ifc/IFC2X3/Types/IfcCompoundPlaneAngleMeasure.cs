using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCompoundPlaneAngleMeasure : IIfcType
    {
        IfcCollection<long> _value;
        [Type(ElementType = typeof(long))]
        public IfcCollection<long> Value { get => _value; set => _value = value; }
    }
}
