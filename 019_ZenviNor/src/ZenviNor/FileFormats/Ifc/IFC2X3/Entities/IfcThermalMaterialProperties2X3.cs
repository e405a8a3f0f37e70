namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
    /// <summary>
    /// A sub type of IfcMaterialProperties defined for IfcMaterial.
    /// 
    /// 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcThermalMaterialProperties2X3 : IfcMaterialProperties2X3
    {
        private IfcSpecificHeatCapacityMeasure2X3 specificHeatCapacity;
        private IfcThermodynamicTemperatureMeasure2X3 boilingPoint;
        private IfcThermodynamicTemperatureMeasure2X3 freezingPoint;
        private IfcThermalConductivityMeasure2X3 thermalConductivity;

        /// <summary>
        /// Measure of the same type as IfcMaterial.TemperatureExpansionCoefficient
        /// 
        /// </summary>
        /// <remarks> Applicable values: &gt; 0 </remarks>
        [EntityAttributeAttribute]
        public IfcSpecificHeatCapacityMeasure2X3 SpecificHeatCapacity
        {
            get
            {
                return this.specificHeatCapacity;
            }

            set
            {
                specificHeatCapacity = value;
            }
        }

        /// <summary>
        /// Measure of temperatur which denotes the material characteristics value.
        /// 
        /// </summary>
        /// <remarks> Applicable values: &gt;= 0 K </remarks>
        [EntityAttributeAttribute]
        public IfcThermodynamicTemperatureMeasure2X3 BoilingPoint
        {
            get
            {
                return this.boilingPoint;
            }

            set
            {
                boilingPoint = value;
            }
        }

        /// <summary>
        /// Measure of temperatur which denotes the material characteristics value.
        /// 
        /// </summary>
        /// <remarks> Applicable values: &gt;= 0 K </remarks>
        [EntityAttributeAttribute]
        public IfcThermodynamicTemperatureMeasure2X3 FreezingPoint
        {
            get
            {
                return this.freezingPoint;
            }

            set
            {
                freezingPoint = value;
            }
        }

        /// <summary>
        /// Measure of the same type as IfcMaterial.TemperatureExpansionCoefficient
        /// 
        /// </summary>
        /// <remarks> Applicable values: &gt; 0 </remarks>
        [EntityAttributeAttribute]
        public IfcThermalConductivityMeasure2X3 ThermalConductivity
        {
            get
            {
                return this.thermalConductivity;
            }

            set
            {
                thermalConductivity = value;
            }
        }
    }
}
