namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// <para>
    /// ENTITY IfcLampType;
    /// </para>
    /// <para>
    /// Applicable schema: IFC4X3_ADD2 (IFC4X3_ADD1, IFC4X3, IFC4X3_RC4, IFC4X3_TC1, IFC4X3_RC1, IFC4X3_RC2, IFC4X3_RC3)
    /// </para>
    /// <para>
    /// PredefinedType : IfcLampTypeEnum
    /// </para>
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLampType4X3 : IfcFlowTerminalType4X3 {
        #region Fields
        /// <summary>
        /// Held as a nullable enum, so null means no value was set or read, even though the schema
        /// marks PredefinedType as required; callers must check HasValue before use.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLampTypeEnum4X3? predefinedType;
        #endregion
        #region Properties
        /// <summary>
        /// EntityAttribute marks this property as a schema attribute, so the reflection-driven
        /// reader and writer pick it up in declaration order.
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLampTypeEnum4X3? PredefinedType {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
        #endregion

    }
}
