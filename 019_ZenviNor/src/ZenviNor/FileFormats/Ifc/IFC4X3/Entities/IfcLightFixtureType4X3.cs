namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// <para>
    /// ENTITY IfcLightFixtureType;
    /// </para>
    /// <para>
    /// Applicable schema: IFC4X3_ADD2 (IFC4X3_ADD1, IFC4X3, IFC4X3_RC4, IFC4X3_TC1, IFC4X3_RC1, IFC4X3_RC2, IFC4X3_RC3)
    /// </para>
    /// <para>
    /// PredefinedType : IfcLightFixtureTypeEnum
    /// </para>
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLightFixtureType4X3 : IfcFlowTerminalType4X3 {
        #region Fields
        /// <summary>
        /// Required in the schema but stored as nullable, so an unread or incomplete entity shows
        /// null here.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLightFixtureTypeEnum4X3? predefinedType;
        #endregion
        #region Properties
        /// <summary>
        /// Checked with HasValue before casting; the enum's zero member is not the same as unset.
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLightFixtureTypeEnum4X3? PredefinedType {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
        #endregion

    }
}
