namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// <para>
    /// ENTITY IfcLightDistributionData;
    /// </para>
    /// <para>
    /// Applicable schema: IFC4X3_ADD2 (IFC4X3_ADD1, IFC4X3, IFC4X3_RC4, IFC4X3_TC1, IFC4X3_RC1, IFC4X3_RC2, IFC4X3_RC3)
    /// </para>
    /// <para>
    /// MainPlaneAngle : IfcPlaneAngleMeasure
    /// SecondaryPlaneAngle : LIST [1:?] OF IfcPlaneAngleMeasure
    /// LuminousIntensity : LIST [1:?] OF IfcLuminousIntensityDistributionMeasure
    /// </para>
    /// </summary>
    /// <remarks>
    /// HISTORY :Entity introduced in IFC Release 3.0, being defined as a string in IFC Release 2.x.
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLightDistributionData4X3 : IfcEntityBase {
        #region Fields
        /// <summary>
        /// One data entry covers a single main plane angle; the two lists below give the secondary
        /// angles and intensities measured within that plane.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPlaneAngleMeasure4X3 mainPlaneAngle;
        /// <summary>
        /// Schema requires at least one element (LIST [1:?]); nothing here enforces it, so null or
        /// empty collections can occur after construction or a loose read.
        /// </summary>
        private IfcCollection <global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPlaneAngleMeasure4X3> secondaryPlaneAngle;
        /// <summary>
        /// Expected to pair element by element with SecondaryPlaneAngle, e.g. three secondary
        /// angles need three intensity values; the counts are not checked here.
        /// </summary>
        private IfcCollection <global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLuminousIntensityDistributionMeasure4X3> luminousIntensity;
        #endregion
        #region Properties
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPlaneAngleMeasure4X3 MainPlaneAngle {
            get { return this.mainPlaneAngle; }
            set { this.mainPlaneAngle = value; }
        }
        /// <summary>
        /// TypeReference tells the reader which element type to build for the collection, since the
        /// generic argument alone is not used to drive parsing.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPlaneAngleMeasure4X3))]
        public IfcCollection <global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcPlaneAngleMeasure4X3> SecondaryPlaneAngle {
            get { return this.secondaryPlaneAngle; }
            set { this.secondaryPlaneAngle = value; }
        }
        [EntityAttribute]
        [TypeReference(TargetType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLuminousIntensityDistributionMeasure4X3))]
        public IfcCollection <global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLuminousIntensityDistributionMeasure4X3> LuminousIntensity {
            get { return this.luminousIntensity; }
            set { this.luminousIntensity = value; }
        }
        #endregion

    }
}
