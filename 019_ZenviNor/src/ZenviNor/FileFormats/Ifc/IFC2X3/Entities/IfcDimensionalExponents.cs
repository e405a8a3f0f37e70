namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IfcMeasureResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
    using ZenviNor.FileFormats.Ifc.IFC2X3.PropertyAndMaterialResource;
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    using MessagePack;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDimensionalExponents : IfcEntityBase
    {

        private long lengthExponent = default;

        [zkb]
        public long LengthExponent
        {
            get
            {
                return this.lengthExponent;
            }

            set
            {
                lengthExponent = value;
            }
        }

        private long massExponent = default;

        [zkb]
        public long MassExponent
        {
            get
            {
                return this.massExponent;
            }

            set
            {
                massExponent = value;
            }
        }

        private long timeExponent = default;

        [zkb]
        public long TimeExponent
        {
            get
            {
                return this.timeExponent;
            }

            set
            {
                timeExponent = value;
            }
        }

        private long electricCurrentExponent = default;

        [zkb]
        public long ElectricCurrentExponent
        {
            get
            {
                return this.electricCurrentExponent;
            }

            set
            {
                electricCurrentExponent = value;
            }
        }

        private long thermodynamicTemperatureExponent = default;

        [zkb]
        public long ThermodynamicTemperatureExponent
        {
            get
            {
                return this.thermodynamicTemperatureExponent;
            }

            set
            {
                thermodynamicTemperatureExponent = value;
            }
        }

        private long amountOfSubstanceExponent = default;

        [zkb]
        public long AmountOfSubstanceExponent
        {
            get
            {
                return this.amountOfSubstanceExponent;
            }

            set
            {
                amountOfSubstanceExponent = value;
            }
        }

        private long luminousIntensityExponent = default;

        [zkb]
        public long LuminousIntensityExponent
        {
            get
            {
                return this.luminousIntensityExponent;
            }

            set
            {
                luminousIntensityExponent = value;
            }
        }
    }
}
