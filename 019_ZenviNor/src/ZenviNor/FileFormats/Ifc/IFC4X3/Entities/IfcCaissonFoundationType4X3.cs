namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary><p>EXPRESS: <em>ENTITY IfcCaissonFoundationType</em></p></summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcCaissonFoundationType4X3 : IfcDeepFoundationType4X3
    {
        /// <summary><p>EXPRESS: <em>PredefinedType</em></p></summary>
        /// <remarks><p>EXPRESS: <em>ATTRIBUTE PredefinedType : IfcCaissonFoundationTypeEnum</em></p></remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcCaissonFoundationTypeEnum4X3? PredefinedType { get; set; }
    }
}
