namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLogical4X3 : IIfcType
    {
        private bool? _value;
        public bool? Value { get => _value; set => _value = value; }
    }
}
