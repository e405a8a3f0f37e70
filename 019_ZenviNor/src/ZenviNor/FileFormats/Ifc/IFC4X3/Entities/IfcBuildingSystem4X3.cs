namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary><p>EXPRESS: <em>ENTITY IfcBuildingSystem</em></p></summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcBuildingSystem4X3 : IfcSystem4X3
    {
        /// <summary><p>EXPRESS: <em>PredefinedType</em></p></summary>
        /// <remarks><p>EXPRESS: <em>ATTRIBUTE PredefinedType : IfcBuildingSystemTypeEnum</em></p></remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcBuildingSystemTypeEnum4X3? PredefinedType { get; set; }

        /// <summary><p>EXPRESS: <em>LongName</em></p></summary>
        /// <remarks><p>EXPRESS: <em>ATTRIBUTE LongName : IfcLabel</em></p></remarks>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 LongName { get; set; }
    }
}
