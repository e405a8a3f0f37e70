namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// <para>
    /// ENTITY IfcLightFixture;
    /// </para>
    /// <para>
    /// Applicable schema: IFC4X3_ADD2 (IFC4X3_ADD1, IFC4X3, IFC4X3_RC4, IFC4X3_TC1, IFC4X3_RC1, IFC4X3_RC2, IFC4X3_RC3)
    /// </para>
    /// <para>
    /// PredefinedType : OPTIONAL IfcLightFixtureTypeEnum
    /// </para>
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLightFixture4X3 : IfcFlowTerminal4X3 {
        #region Fields
        /// <summary>
        /// OPTIONAL in the schema, so null is a valid state meaning the type comes from elsewhere,
        /// such as the fixture type.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLightFixtureTypeEnum4X3? predefinedType;
        #endregion
        #region Properties
        /// <summary>
        /// Nullable enum: null means unset, not a default enum member.
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLightFixtureTypeEnum4X3? PredefinedType {
            get { return this.predefinedType; }
            set { this.predefinedType = value; }
        }
        #endregion

    }
}
