using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// a reinforcing mesh corresponds to rectangular welded mesh that is used for the reinforcement of the concrete. It is defined by the identification of the mesh, its length and its width, the diameters of the wire main bars and the wire secondary bars, the cross-section areas of the main bars and the secondary bars and the pitch of the main bars and the secondary bars.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcReinforcingMesh4 : IfcReinforcingElement4
    {
        private Types.IfcPositiveLengthMeasure4 meshLength;

        private Types.IfcPositiveLengthMeasure4 meshWidth;

        private Types.IfcPositiveLengthMeasure4 longitudinalBarNominalDiameter;

        private Types.IfcPositiveLengthMeasure4 transverseBarNominalDiameter;

        private Types.IfcAreaMeasure4 longitudinalBarCrossSectionArea;

        private Types.IfcAreaMeasure4 transverseBarCrossSectionArea;

        private Types.IfcPositiveLengthMeasure4 longitudinalBarSpacing;

        private Types.IfcPositiveLengthMeasure4 transverseBarSpacing;

        private Types.IfcReinforcingMeshTypeEnum4? predefinedType;

        /// <summary>
        /// Mesh length, measured along the main bars
        /// </summary>
        [EntityAttribute]
        public Types.IfcPositiveLengthMeasure4 MeshLength
        {
            get
            {
                return meshLength;
            }

            set
            {
                meshLength = value;
            }
        }

        /// <summary>
        /// Mesh width, measured along the secondary bars
        /// </summary>
        [EntityAttribute]
        public Types.IfcPositiveLengthMeasure4 MeshWidth
        {
            get
            {
                return meshWidth;
            }

            set
            {
                meshWidth = value;
            }
        }

        /// <summary>
        /// Nominal diameter of main reinforcement wire (bar)
        /// </summary>
        [EntityAttribute]
        public Types.IfcPositiveLengthMeasure4 LongitudinalBarNominalDiameter
        {
            get
            {
                return longitudinalBarNominalDiameter;
            }

            set
            {
                longitudinalBarNominalDiameter = value;
            }
        }

        /// <summary>
        /// Nominal diameter of secondary reinforcement wire (bar)
        /// </summary>
        [EntityAttribute]
        public Types.IfcPositiveLengthMeasure4 TransverseBarNominalDiameter
        {
            get
            {
                return transverseBarNominalDiameter;
            }

            set
            {
                transverseBarNominalDiameter = value;
            }
        }

        /// <summary>
        /// Minimum cross section area of the main bars
        /// </summary>
        [EntityAttribute]
        public Types.IfcAreaMeasure4 LongitudinalBarCrossSectionArea
        {
            get
            {
                return longitudinalBarCrossSectionArea;
            }

            set
            {
                longitudinalBarCrossSectionArea = value;
            }
        }

        /// <summary>
        /// Minimum cross sectional area of the secondary bars
        /// </summary>
        [EntityAttribute]
        public Types.IfcAreaMeasure4 TransverseBarCrossSectionArea
        {
            get
            {
                return transverseBarCrossSectionArea;
            }

            set
            {
                transverseBarCrossSectionArea = value;
            }
        }

        /// <summary>
        /// Distance between longitudinal bars, measured along the width of the mesh
        /// </summary>
        [EntityAttribute]
        public Types.IfcPositiveLengthMeasure4 LongitudinalBarSpacing
        {
            get
            {
                return longitudinalBarSpacing;
            }

            set
            {
                longitudinalBarSpacing = value;
            }
        }

        /// <summary>
        /// Distance between transverse bars, measured along the length of the mesh
        /// </summary>
        [EntityAttribute]
        public Types.IfcPositiveLengthMeasure4 TransverseBarSpacing
        {
            get
            {
                return transverseBarSpacing;
            }

            set
            {
                transverseBarSpacing = value;
            }
        }

        /// <summary>
        /// Short designation for identification of the reinforcement mesh
        /// </summary>
        [EntityAttribute]
        public Types.IfcReinforcingMeshTypeEnum4? PredefinedType
        {
            get
            {
                return predefinedType;
            }

            set
            {
                predefinedType = value;
            }
        }
    }
}
