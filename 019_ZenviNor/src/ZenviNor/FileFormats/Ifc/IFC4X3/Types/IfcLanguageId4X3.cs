namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLanguageId4X3 : IIfcType
    {
        private IfcIdentifier4X3 _value;
        public IfcIdentifier4X3 Value { get => _value; set => _value = value; }
    }
}
