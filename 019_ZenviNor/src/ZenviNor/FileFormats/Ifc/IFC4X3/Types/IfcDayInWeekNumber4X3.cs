namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcDayInWeekNumber4X3 : IIfcType
    {
        private long _value;
        public long Value { get => _value; set => _value = value; }
    }
}
