using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDimensionalExponents : IfcEntityBase
    {
        /// <summary>
        /// Definition from IFC: Exponent on length dimension for the derived unit.
        /// </summary>
        [InversePropertyAttribute]
        public long LengthExponent { get; set; }

        /// <summary>
        /// Definition from IFC: Exponent on mass dimension for the derived unit.
        /// </summary>
        [InversePropertyAttribute]
        public long MassExponent { get; set; }

        /// <summary>
        /// Definition from IFC: Exponent on time dimension for the derived unit.
        /// </summary>
        [InversePropertyAttribute]
        public long TimeExponent { get; set; }

        /// <summary>
        /// Definition from IFC: Exponent on ElectricCurrent dimension for the derived unit.
        /// </summary>
        [InversePropertyAttribute]
        public long ElectricCurrentExponent { get; set; }

        /// <summary>
        /// Definition from IFC: Exponent on ThermodynamicTemperature dimension for the derived unit.
        /// </summary>
        [InversePropertyAttribute]
        public long ThermodynamicTemperatureExponent { get; set; }

        /// <summary>
        /// Definition from IFC: Exponent on AmountOfSubstance dimension for the derived unit.
        /// </summary>
        [InversePropertyAttribute]
        public long AmountOfSubstanceExponent { get; set; }

        /// <summary>
        /// Definition from IFC: Exponent on LuminousIntensity dimension for the derived unit.
        /// </summary>
        [InversePropertyAttribute]
        public long LuminousIntensityExponent { get; set; }
    }
}
