using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// A predefined property set for individual rebar object
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcReinforcementBarProperties4 : IfcPreDefinedProperties4
    {
        private IfcAreaMeasure4 totalCrossSectionArea;

        private IfcLabel4 steelGrade;

        private IfcReinforcingBarSurfaceEnum4? barSurface;

        private IfcLengthMeasure4 effectiveDepth;

        private IfcPositiveLengthMeasure4 nominalBarDiameter;

        private IfcCountMeasure4 barCount;

        /// <summary>
        /// Total cross sectional area of the rebar
        /// </summary>
        [EntityAttribute]
        public IfcAreaMeasure4 TotalCrossSectionArea
        {
            get
            {
                return totalCrossSectionArea;
            }

            set
            {
                totalCrossSectionArea = value;
            }
        }

        /// <summary>
        /// Defines the steel grade of the rebar, as a literal character string
        /// </summary>
        [EntityAttribute]
        public IfcLabel4 SteelGrade
        {
            get
            {
                return steelGrade;
            }

            set
            {
                steelGrade = value;
            }
        }

        /// <summary>
        /// Bar surface layout of the rebar bar
        /// </summary>
        [EntityAttribute]
        public IfcReinforcingBarSurfaceEnum4? BarSurface
        {
            get
            {
                return barSurface;
            }

            set
            {
                barSurface = value;
            }
        }

        /// <summary>
        /// Distance from the extreme compression fibre to the centroid of the longitudinal tensile steel
        /// </summary>
        [EntityAttribute]
        public IfcLengthMeasure4 EffectiveDepth
        {
            get
            {
                return effectiveDepth;
            }

            set
            {
                effectiveDepth = value;
            }
        }

        /// <summary>
        /// Declared nominal bar diameter
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 NominalBarDiameter
        {
            get
            {
                return nominalBarDiameter;
            }

            set
            {
                nominalBarDiameter = value;
            }
        }

        /// <summary>
        /// Number of rebar bars
        /// </summary>
        [EntityAttribute]
        public IfcCountMeasure4 BarCount
        {
            get
            {
                return barCount;
            }

            set
            {
                barCount = value;
            }
        }
    }
}
