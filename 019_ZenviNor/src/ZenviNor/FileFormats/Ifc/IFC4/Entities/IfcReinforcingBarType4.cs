using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>
    /// The type object defines a particular type that is specified for reinforcing bar.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcReinforcingBarType4 : IfcReinforcingElementType4
    {
        private Types.IfcReinforcingBarTypeEnum4? predefinedType;

        private Types.IfcPositiveLengthMeasure4 nominalDiameter;

        private Types.IfcAreaMeasure4 crossSectionArea;

        private Types.IfcPositiveLengthMeasure4 barLength;

        private Types.IfcReinforcingBarSurfaceEnum4? barSurface;

        private Types.IfcLabel4 bendingShapeCode;

        private IfcCollection<IfcBendingParameterSelect4> bendingParameters;

        /// <summary>
        /// Enumerated values for the predefined reinforcing bar shapes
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
        /// Declared nominal diameter of a reinforcing bar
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
        /// Declared nominal value of the cross section area of a reinforcing bar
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
        /// Declared nominal length of the reinforcing bar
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
        /// Common surface treatment of bar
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

        /// <summary>
        /// Standard shape code according to ISO 3766
        /// </summary>
        [EntityAttribute]
        public Types.IfcLabel4 BendingShapeCode
        {
            get
            {
                return bendingShapeCode;
            }

            set
            {
                bendingShapeCode = value;
            }
        }

        /// <summary>
        /// List of bending parameters, with values, consistent with the bending shape defined by the above Bending Shape Code according to ISO 3766.
        /// </summary>
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcBendingParameterSelect4))]
        public IfcCollection<IfcBendingParameterSelect4> BendingParameters
        {
            get
            {
                return bendingParameters;
            }

            set
            {
                bendingParameters = value;
            }
        }
    }
}
