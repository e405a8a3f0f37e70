using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// A rebar (or beam or column reinforcement bar) is an element that is used for the reinforcement of the concrete, either in its straight form or cut and bent to shape.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcReinforcingBar4 : IfcReinforcingElement4
    {
        private Types.IfcPositiveLengthMeasure4 nominalDiameter;

        private Types.IfcAreaMeasure4 crossSectionArea;

        private Types.IfcPositiveLengthMeasure4 barLength;

        private Types.IfcReinforcingBarTypeEnum4? predefinedType;

        private Types.IfcReinforcingBarSurfaceEnum4? barSurface;

        /// <summary>
        /// Nominal diameter of the rebar
        /// </summary>
        [EntityAttribute]
        public Types.IfcPositiveLengthMeasure4 NominalDiameter
        {
            get
            {
                return nominalDiameter;
            }

            set
            {
                nominalDiameter = value;
            }
        }

        /// <summary>
        /// Minimum cross sectional area of the rebar
        /// </summary>
        [EntityAttribute]
        public Types.IfcAreaMeasure4 CrossSectionArea
        {
            get
            {
                return crossSectionArea;
            }

            set
            {
                crossSectionArea = value;
            }
        }

        /// <summary>
        /// <para>
        /// Minimum length of the rebar.
        /// </para>
        /// <para> Note: if the bar is not straight then suitable representation definition of the geometry of the bar is required</para>
        /// </summary>
        [EntityAttribute]
        public Types.IfcPositiveLengthMeasure4 BarLength
        {
            get
            {
                return barLength;
            }

            set
            {
                barLength = value;
            }
        }

        /// <summary>
        /// Predefined types of reinforcing bar
        /// </summary>
        [EntityAttribute]
        public Types.IfcReinforcingBarTypeEnum4? PredefinedType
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

        /// <summary>
        /// Bar surface layout of the rebar
        /// </summary>
        [EntityAttribute]
        public Types.IfcReinforcingBarSurfaceEnum4? BarSurface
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
    }
}
