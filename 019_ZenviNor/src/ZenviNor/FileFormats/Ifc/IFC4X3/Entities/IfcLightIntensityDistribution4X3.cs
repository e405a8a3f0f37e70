namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// <para>
    /// ENTITY IfcLightIntensityDistribution;
    /// </para>
    /// <para>
    /// Applicable schema: IFC4X3_ADD2 (IFC4X3_ADD1, IFC4X3, IFC4X3_RC4, IFC4X3_TC1, IFC4X3_RC1, IFC4X3_RC2, IFC4X3_RC3)
    /// </para>
    /// <para>
    /// LightDistributionCurve : IfcLightDistributionCurveEnum
    /// DistributionData : LIST [1:?] OF IfcLightDistributionData
    /// </para>
    /// </summary>
    /// <remarks>
    /// HISTORY :Entity introduced in IFC Release 3.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLightIntensityDistribution4X3 : IfcEntityBase {
        #region Fields
        /// <summary>
        /// Required in the schema yet nullable here; null means the curve type was never assigned.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLightDistributionCurveEnum4X3? lightDistributionCurve;
        /// <summary>
        /// Each item is one main plane's data; the schema requires at least one item, which this
        /// class does not enforce.
        /// </summary>
        private IfcCollection <global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLightDistributionData4X3> distributionData;
        #endregion
        #region Properties
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLightDistributionCurveEnum4X3? LightDistributionCurve {
            get { return this.lightDistributionCurve; }
            set { this.lightDistributionCurve = value; }
        }
        /// <summary>
        /// TypeReference names the element entity type so the reader can build the list items.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLightDistributionData4X3))]
        public IfcCollection <global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLightDistributionData4X3> DistributionData {
            get { return this.distributionData; }
            set { this.distributionData = value; }
        }
        #endregion

    }
}
