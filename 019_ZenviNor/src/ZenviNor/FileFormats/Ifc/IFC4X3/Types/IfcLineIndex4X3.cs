namespace ZenviNor.FileFormats.Ifc.IFC4X3.Types
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLineIndex4X3 : IIfcType
    {
        private IfcCollection<IfcPositiveInteger4X3> _value;
        [TypeReference(TargetType = typeof(IfcPositiveInteger4X3))]
        public IfcCollection<IfcPositiveInteger4X3> Value { get => _value; set => _value = value; }
    }
}
