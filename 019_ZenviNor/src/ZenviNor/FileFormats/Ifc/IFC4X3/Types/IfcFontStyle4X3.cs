namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcFontStyle4X3 : IIfcType
    {
        private string _value;
        public string Value { get => _value; set => _value = value; }
    }
}
