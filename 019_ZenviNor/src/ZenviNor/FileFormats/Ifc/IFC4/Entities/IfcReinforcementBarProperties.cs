using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// Corresponds to IFC entity IfcReinforcementBarProperties
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcReinforcementBarProperties : IfcPreDefinedProperties
    {

        private IfcAreaMeasure totalCrossSectionArea;

        /// <summary>
        /// Corresponds to IFC inline IfcAreaMeasure
        /// </summary>
        [Order]
        public IfcAreaMeasure TotalCrossSectionArea
        {
            get
            {
                return this.totalCrossSectionArea;
            }
            set
            {
                totalCrossSectionArea = value;
            }
        }

        private IfcLabel steelGrade;

        /// <summary>
        /// Corresponds to IFC inline IfcLabel
        /// </summary>
        [Order]
        public IfcLabel SteelGrade
        {
            get
            {
                return this.steelGrade;
            }
            set
            {
                steelGrade = value;
            }
        }

        private IfcReinforcingBarSurfaceEnum? barSurface;

        /// <summary>
        /// Corresponds to IFC inline ENUMERATION OF (PLAIN , TEXTURED)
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

        private IfcLengthMeasure effectiveDepth;

        /// <summary>
        /// Corresponds to IFC inline IfcLengthMeasure
        /// </summary>
        [Order]
        public IfcLengthMeasure EffectiveDepth
        {
            get
            {
                return this.effectiveDepth;
            }
            set
            {
                effectiveDepth = value;
            }
        }

        private IfcPositiveLengthMeasure nominalBarDiameter;

        /// <summary>
        /// Corresponds to IFC inline IfcPositiveLengthMeasure
        /// </summary>
        [Order]
        public IfcPositiveLengthMeasure NominalBarDiameter
        {
            get
            {
                return this.nominalBarDiameter;
            }
            set
            {
                nominalBarDiameter = value;
            }
        }

        private IfcCountMeasure barCount;

        /// <summary>
        /// Corresponds to IFC inline IfcCountMeasure
        /// </summary>
        [Order]
        public IfcCountMeasure BarCount
        {
            get
            {
                return this.barCount;
            }
            set
            {
                barCount = value;
            }
        }

    } // end IfcReinforcementBarProperties   
}
