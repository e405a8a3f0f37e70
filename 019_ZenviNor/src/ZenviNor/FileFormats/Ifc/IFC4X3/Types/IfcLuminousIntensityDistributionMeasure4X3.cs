namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLuminousIntensityDistributionMeasure4X3 : IIfcType
    {
        private double _value;
        public double Value { get => _value; set => _value = value; }
    }
}
