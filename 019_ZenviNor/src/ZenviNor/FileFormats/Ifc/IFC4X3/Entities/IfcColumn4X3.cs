namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>
    /// The IfcColumn is an essential part of the construction and serves the purpose of supporting and transferring loads in the structure.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcColumn4X3 : IfcBuiltElement4X3
    {
        private Types.IfcColumnTypeEnum4X3? _PredefinedType;

        /// <summary>
        /// It identifies the appropriate enumerator value in IFCCOLUMNTYPE.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColumnTypeEnum4X3? PredefinedType { get { return this._PredefinedType; } set { this._PredefinedType = value; } }
    }
}
