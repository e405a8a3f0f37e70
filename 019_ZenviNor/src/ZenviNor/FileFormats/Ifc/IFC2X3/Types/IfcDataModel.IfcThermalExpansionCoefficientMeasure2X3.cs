using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// comment: This type is defined in the technical corrigendum 1
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcThermalExpansionCoefficientMeasure2X3 : IIfcType
    {
        private double storedValue;

        public double Value { get => storedValue; set => storedValue = value; }
    }
}
