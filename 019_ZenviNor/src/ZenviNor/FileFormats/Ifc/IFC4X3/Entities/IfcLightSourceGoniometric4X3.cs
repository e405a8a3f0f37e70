/*
 * Describes a light source whose output comes from distribution data. It holds a 3D placement,
 * colour appearance and temperature, luminous flux, an optional emission-source kind and the
 * distribution data source, beside the name, colour and intensities inherited from
 * IfcLightSource4X3. Every attribute is a private field exposed through a get/set property that
 * passes values straight through. Required and optional schema attributes are stored alike, so any
 * reference-typed one can hold null and callers must check before use.
 */
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// <para>
    /// ENTITY IfcLightSourceGoniometric;
    /// </para>
    /// <para>
    /// Applicable schema: IFC4X3_ADD2 (IFC4X3_ADD1, IFC4X3, IFC4X3_RC4, IFC4X3_TC1, IFC4X3_RC1, IFC4X3_RC2, IFC4X3_RC3)
    /// </para>
    /// <para>
    /// Position : IfcAxis2Placement3D
    /// ColourAppearance : OPTIONAL IfcColourRgb
    /// ColourTemperature : IfcThermodynamicTemperatureMeasure
    /// LuminousFlux : IfcLuminousFluxMeasure
    /// LightEmissionSource : OPTIONAL IfcLightEmissionSourceEnum
    /// LightDistributionDataSource : IfcLightDistributionDataSourceSelect
    /// </para>
    /// </summary>
    /// <remarks>
    /// HISTORY :New entity in IFC Release 3.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcLightSourceGoniometric4X3 : IfcLightSource4X3 {
        #region Fields
        /// <summary>
        /// This is a full IfcAxis2Placement3D4X3, unlike IfcLightSourcePositional4X3, whose
        /// Position is a Cartesian point. The base class has no Position, so code handling
        /// IfcLightSource4X3 cannot read it uniformly.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAxis2Placement3D4X3 position;
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcColourRgb4X3 colourAppearance;
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcThermodynamicTemperatureMeasure4X3 colourTemperature;
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLuminousFluxMeasure4X3 luminousFlux;
        /// <summary>
        /// A nullable enum, where null stands for the optional attribute being absent, as distinct
        /// from any defined enum member.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLightEmissionSourceEnum4X3? lightEmissionSource;
        /// <summary>
        /// Typed as the select type rather than a concrete entity, so readers must check which
        /// concrete kind it holds before using it.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLightDistributionDataSourceSelect4X3 lightDistributionDataSource;
        #endregion
        #region Properties
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAxis2Placement3D4X3 Position {
            get { return this.position; }
            set { this.position = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcColourRgb4X3 ColourAppearance {
            get { return this.colourAppearance; }
            set { this.colourAppearance = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcThermodynamicTemperatureMeasure4X3 ColourTemperature {
            get { return this.colourTemperature; }
            set { this.colourTemperature = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLuminousFluxMeasure4X3 LuminousFlux {
            get { return this.luminousFlux; }
            set { this.luminousFlux = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLightEmissionSourceEnum4X3? LightEmissionSource {
            get { return this.lightEmissionSource; }
            set { this.lightEmissionSource = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLightDistributionDataSourceSelect4X3 LightDistributionDataSource {
            get { return this.lightDistributionDataSource; }
            set { this.lightDistributionDataSource = value; }
        }
        #endregion

    }
}
