using System.Xml.Serialization;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMassPerLengthMeasure2X3 :IIfcType
        {
            private double _value;

            public double Value { get => _value; set => _value = value; }
        }
}
