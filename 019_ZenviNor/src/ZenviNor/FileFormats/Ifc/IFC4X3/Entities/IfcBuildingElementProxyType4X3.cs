namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary><p>EXPRESS: <em>ENTITY IfcBuildingElementProxyType</em></p></summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBuildingElementProxyType4X3 : IfcBuiltElementType4X3
    {
        /// <summary><p>EXPRESS: <em>PredefinedType</em></p></summary>
        /// <remarks><p>EXPRESS: <em>ATTRIBUTE PredefinedType : IfcBuildingElementProxyTypeEnum</em></p></remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBuildingElementProxyTypeEnum4X3? PredefinedType { get; set; }
    }
}
