namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>
    /// The IfcColumnType defines a column type that can be assigned to columns.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcColumnType4X3 : IfcBuiltElementType4X3
    {
        private Types.IfcColumnTypeEnum4X3? _PredefinedType;

        /// <summary>
        /// A classification selection specifying the specific predefined type of column.
        /// </summary>
        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcColumnTypeEnum4X3? PredefinedType { get { return this._PredefinedType; } set { this._PredefinedType = value; } }
    }
}
