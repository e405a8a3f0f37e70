namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using System.CodeDom.Compiler;

    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public  class IfcElementType2X3 : IfcTypeProduct2X3
    {
        Types.IfcLabel2X3 _elementType; // : OPTIONAL IfcLabel

        [EntityAttribute]
        public  Types.IfcLabel2X3 ElementType { get { return (Types.IfcLabel2X3)this._elementType; } set { this._elementType = value; } }
    }
}
