using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// Corresponds to IFC entity IfcReinforcingMesh
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcReinforcingMesh : IfcReinforcingElement
    {

        private IfcPositiveLengthMeasure meshLength;

        /// <summary>
        /// Corresponds to IFC inline IfcPositiveLengthMeasure
        /// </summary>
        [Order]
        public IfcPositiveLengthMeasure MeshLength
        {
            get
            {
                return this.meshLength;
            }
            set
            {
                meshLength = value;
            }
        }

        private IfcPositiveLengthMeasure meshWidth;

        /// <summary>
        /// Corresponds to IFC inline OPTIONAL IfcPositiveLengthMeasure
        /// </summary>
        [Order]
        public IfcPositiveLengthMeasure MeshWidth
        {
            get
            {
                return this.meshWidth;
            }
            set
            {
                meshWidth = value;
            }
        }

        private IfcPositiveLengthMeasure longitudinalBarNominalDiameter;

        /// <summary>
        /// Corresponds to IFC inline IfcPositiveLengthMeasure
        /// </summary>
        [Order]
        public IfcPositiveLengthMeasure LongitudinalBarNominalDiameter
        {
            get
            {
                return this.longitudinalBarNominalDiameter;
            }
            set
            {
                longitudinalBarNominalDiameter = value;
            }
        }

        private IfcPositiveLengthMeasure transverseBarNominalDiameter;

        /// <summary>
        /// Corresponds to IFC inline IfcPositiveLengthMeasure
        /// </summary>
        [Order]
        public IfcPositiveLengthMeasure TransverseBarNominalDiameter
        {
            get
            {
                return this.transverseBarNominalDiameter;
            }
            set
            {
                transverseBarNominalDiameter = value;
            }
        }

        private IfcAreaMeasure longitudinalBarCrossSectionArea;

        /// <summary>
        /// Corresponds to IFC inline IfcAreaMeasure
        /// </summary>
        [Order]
        public IfcAreaMeasure LongitudinalBarCrossSectionArea
        {
            get
            {
                return this.longitudinalBarCrossSectionArea;
            }
            set
            {
                longitudinalBarCrossSectionArea = value;
            }
        }

        private IfcAreaMeasure transverseBarCrossSectionArea;

        /// <summary>
        /// Corresponds to IFC inline IfcAreaMeasure
        /// </summary>
        [Order]
        public IfcAreaMeasure TransverseBarCrossSectionArea
        {
            get
            {
                return this.transverseBarCrossSectionArea;
            }
            set
            {
                transverseBarCrossSectionArea = value;
            }
        }

        private IfcPositiveLengthMeasure longitudinalBarSpacing;

        /// <summary>
        /// Corresponds to IFC inline IfcPositiveLengthMeasure
        /// </summary>
        [Order]
        public IfcPositiveLengthMeasure LongitudinalBarSpacing
        {
            get
            {
                return this.longitudinalBarSpacing;
            }
            set
            {
                longitudinalBarSpacing = value;
            }
        }

        private IfcPositiveLengthMeasure transverseBarSpacing;

        /// <summary>
        /// Corresponds to IFC inline IfcPositiveLengthMeasure
        /// </summary>
        [Order]
        public IfcPositiveLengthMeasure TransverseBarSpacing
        {
            get
            {
                return this.transverseBarSpacing;
            }
            set
            {
                transverseBarSpacing = value;
            }
        }

        private IfcReinforcingMeshTypeEnum? predefinedType;

        /// <summary>
        /// Corresponds to IFC inline OPTIONAL ENUMERATION OF (USERDEFINED , NOTDEFINED)
        /// </summary>
        [Order]
        public IfcReinforcingMeshTypeEnum? PredefinedType
        {
            get
            {
                return this.predefinedType;
            }
            set
            {
                predefinedType = value;
            }
        }

    } // end IfcReinforcingMesh   
}
