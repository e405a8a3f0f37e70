using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcThermalAdmittanceMeasure2X3 : IIfcType
    {
        private double storedValue;

        public double Value { get => storedValue; set => storedValue = value; }
    }
}
