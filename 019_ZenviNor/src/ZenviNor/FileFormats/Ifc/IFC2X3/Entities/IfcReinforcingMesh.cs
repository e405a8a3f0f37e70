namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFCSelect.HelperPropertyGridEntities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

        /// <summary>
        /// Definition from IFC2x3: Physical occurrence MESH type reinforcing steel is defined by specifying all attributes of the mesh reinforcement type. These specifics can be customized in an occurrence of this class.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
        public class IfcReinforcingMesh : IfcReinforcingElement
        {
            /// <summary>
            /// Mesh total length: is the length of the reinforcing mesh wire in the longitudinal direction.
            /// </summary>
            private IfcPositiveLengthMeasure meshLength;
            /// <summary>
            /// Mesh total width: is the length of the reinforcing mesh wire in the transverse direction.
            /// </summary>
            private IfcPositiveLengthMeasure meshWidth;
            /// <summary>
            /// Longitudinal bar nominal diameter: is the bar nominal diameter measured in the longitudinal direction.
            /// </summary>
            private IfcPositiveLengthMeasure longitudinalBarNominalDiameter;
            /// <summary>
            /// Transverse bar nominal diameter: is the bar nominal diameter measured in the transverse direction.
            /// </summary>
            private IfcPositiveLengthMeasure transverseBarNominalDiameter;
            /// <summary>
            /// Longitudinal bar cross section area: is the cross section area measured in the longitudinal direction.
            /// </summary>
            private IfcAreaMeasure longitudinalBarCrossSectionArea;
            /// <summary>
            /// Transverse bar cross section area: is the cross section area measured in the transverse direction.
            /// </summary>
            private IfcAreaMeasure transverseBarCrossSectionArea;
            /// <summary>
            /// Longitudinal bar spacing: is the spacing of the elements measured in the longitudinal direction.
            /// </summary>
            private IfcPositiveLengthMeasure longitudinalBarSpacing;
            /// <summary>
            /// Transverse bar spacing: is the spacing of the elements measured in the transverse direction.
            /// </summary>
            private IfcPositiveLengthMeasure transverseBarSpacing;
            [zkb]
            public IfcPositiveLengthMeasure MeshLength
            {
                get
                {
                    return this.meshLength;
                }
                set
                {
                    this.meshLength = value;
                }
            }
            [zkb]
            public IfcPositiveLengthMeasure MeshWidth
            {
                get
                {
                    return this.meshWidth;
                }
                set
                {
                    this.meshWidth = value;
                }
            }
            [zkb]
            public IfcPositiveLengthMeasure LongitudinalBarNominalDiameter
            {
                get
                {
                    return this.longitudinalBarNominalDiameter;
                }
                set
                {
                    this.longitudinalBarNominalDiameter = value;
                }
            }
            [zkb]
            public IfcPositiveLengthMeasure TransverseBarNominalDiameter
            {
                get
                {
                    return this.transverseBarNominalDiameter;
                }
                set
                {
                    this.transverseBarNominalDiameter = value;
                }
            }
            [zkb]
            public IfcAreaMeasure LongitudinalBarCrossSectionArea
            {
                get
                {
                    return this.longitudinalBarCrossSectionArea;
                }
                set
                {
                    this.longitudinalBarCrossSectionArea = value;
                }
            }
            /// <summary>
            /// Transverse bar cross section area: is the cross section area measured in the transverse direction.
            /// </summary>
            [zkb]
            public IfcAreaMeasure TransverseBarCrossSectionArea
            {
                get
                {
                    return this.transverseBarCrossSectionArea;
                }
                set
                {
                    this.transverseBarCrossSectionArea = value;
                }
            }
            /// <summary>
            /// Longitudinal bar spacing: is the spacing of the elements measured in the longitudinal direction.
            /// </summary>
            [zkb]
            public IfcPositiveLengthMeasure LongitudinalBarSpacing
            {
                get
                {
                    return this.longitudinalBarSpacing;
                }
                set
                {
                    this.longitudinalBarSpacing = value;
                }
            }
            [zkb]
            public IfcPositiveLengthMeasure TransverseBarSpacing
            {
                get
                {
                    return this.transverseBarSpacing;
                }
                set
                {
                    this.transverseBarSpacing = value;
                }
            }
        }
}
