namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <summary>
    /// <para>
    /// ENTITY IfcLightSource ABSTRACT SUPERTYPE OF(ONEOF(IfcLightSourceAmbient ,IfcLightSourceDirectional ,
    /// IfcLightSourceGoniometric ,IfcLightSourcePositional ));
    /// </para>
    /// <para>
    /// Applicable schema: IFC4X3_ADD2 (IFC4X3_ADD1, IFC4X3, IFC4X3_RC4, IFC4X3_TC1, IFC4X3_RC1, IFC4X3_RC2, IFC4X3_RC3)
    /// </para>
    /// <para>
    /// Name : OPTIONAL IfcLabel
    /// LightColour : IfcColourRgb
    /// AmbientIntensity : OPTIONAL IfcNormalisedRatioMeasure
    /// Intensity : OPTIONAL IfcNormalisedRatioMeasure
    /// </para>
    /// </summary>
    /// <remarks>
    /// HISTORY :New entity in IFC Release 3.0
    /// </remarks>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcLightSource4X3 : IfcGeometricRepresentationItem4X3 {
        #region Fields
        /// <summary>
        /// Abstract base: only the four subtypes listed in the schema header are instantiated, and
        /// each adds its own placement data.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 name;
        /// <summary>
        /// LightColour is required; the other three attributes are OPTIONAL and may be null.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcColourRgb4X3 lightColour;
        /// <summary>
        /// Both intensities are normalised ratios, so values lie between 0 and 1 inclusive, e.g.
        /// 0.5 for half strength; the range is not checked here.
        /// </summary>
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 ambientIntensity;
        private global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 intensity;
        #endregion
        #region Properties
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel4X3 Name {
            get { return this.name; }
            set { this.name = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcColourRgb4X3 LightColour {
            get { return this.lightColour; }
            set { this.lightColour = value; }
        }
        /// <summary>
        /// Ambient contribution is kept apart from Intensity so renderers can scale the two
        /// independently.
        /// </summary>
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 AmbientIntensity {
            get { return this.ambientIntensity; }
            set { this.ambientIntensity = value; }
        }
        [EntityAttribute]
        public global::ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcNormalisedRatioMeasure4X3 Intensity {
            get { return this.intensity; }
            set { this.intensity = value; }
        }
        #endregion

    }
}
