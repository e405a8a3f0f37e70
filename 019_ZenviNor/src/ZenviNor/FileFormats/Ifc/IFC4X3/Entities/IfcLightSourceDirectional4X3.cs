namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// <para>
    /// ENTITY IfcLightSourceDirectional;
    /// </para>
    /// <para>
    /// Applicable schema: IFC4X3_ADD2 (IFC4X3_ADD1, IFC4X3, IFC4X3_RC4, IFC4X3_TC1, IFC4X3_RC1, IFC4X3_RC2, IFC4X3_RC3)
    /// </para>
    /// <para>
    /// Orientation : IfcDirection
    /// </para>
    /// </summary>
    /// <remarks>
    /// HISTORY :New entity in IFC Release 3.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLightSourceDirectional4X3 : IfcLightSource4X3 {
        #region Fields
        /// <summary>
        /// Direction the light travels from; being directional it has no position or falloff.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDirection4X3 orientation;
        #endregion
        #region Properties
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcDirection4X3 Orientation {
            get { return this.orientation; }
            set { this.orientation = value; }
        }
        #endregion

    }
}
