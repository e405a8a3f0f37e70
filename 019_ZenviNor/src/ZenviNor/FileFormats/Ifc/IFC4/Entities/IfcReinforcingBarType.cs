using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// Corresponds to IFC entity IfcReinforcingBarType
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcReinforcingBarType : IfcReinforcingElementType
    {

        private IfcReinforcingBarTypeEnum? predefinedType;

        /// <summary>
        /// Corresponds to IFC inline OPTIONAL ENUMERATION OF (LINK , MAIN , OPPOSING , SHEAR , TIE , USERDEFINED , NOTDEFINED)
        /// </summary>
        [Order]
        public IfcReinforcingBarTypeEnum? PredefinedType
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

        private IfcPositiveLengthMeasure nominalDiameter;

        /// <summary>
        /// Corresponds to IFC inline IfcPositiveLengthMeasure
        /// </summary>
        [Order]
        public IfcPositiveLengthMeasure NominalDiameter
        {
            get
            {
                return this.nominalDiameter;
            }
            set
            {
                nominalDiameter = value;
            }
        }

        private IfcAreaMeasure crossSectionArea;

        /// <summary>
        /// Corresponds to IFC inline IfcAreaMeasure
        /// </summary>
        [Order]
        public IfcAreaMeasure CrossSectionArea
        {
            get
            {
                return this.crossSectionArea;
            }
            set
            {
                crossSectionArea = value;
            }
        }

        private IfcPositiveLengthMeasure barLength;

        /// <summary>
        /// Corresponds to IFC inline IfcPositiveLengthMeasure
        /// </summary>
        [Order]
        public IfcPositiveLengthMeasure BarLength
        {
            get
            {
                return this.barLength;
            }
            set
            {
                barLength = value;
            }
        }

        private IfcReinforcingBarSurfaceEnum? barSurface;

        /// <summary>
        /// Corresponds to IFC inline OPTIONAL ENUMERATION OF (PLAIN , TEXTURED)
        /// </summary>
        [Order]
        public IfcReinforcingBarSurfaceEnum? BarSurface
        {
            get
            {
                return this.barSurface;
            }
            set
            {
                barSurface = value;
            }
        }

        private IfcLabel bendingShapeCode;

        /// <summary>
        /// Corresponds to IFC inline OPTIONAL IfcLabel
        /// </summary>
        [Order]
        public IfcLabel BendingShapeCode
        {
            get
            {
                return this.bendingShapeCode;
            }
            set
            {
                bendingShapeCode = value;
            }
        }

        private IfcCollection<IfcBendingParameterSelect> bendingParameters;

        /// <summary>
        /// Corresponds to IFC inline SET [0:6] OF IfcBendingParameterSelect
        /// </summary>
        [Order]
        [InverseProperty(TargetEntityType = typeof(IfcBendingParameterSelect))]
        public IfcCollection<IfcBendingParameterSelect> BendingParameters
        {
            get
            {
                return this.bendingParameters;
            }
            set
            {
                bendingParameters = value;
            }
        }

    } // end IfcReinforcingBarType   
}
