using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.Common;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
///<summary>
/// Entity IfcMechanicalMaterialProperties2X3, defined in IFC Release: IFC2x3</summary>
   [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcMechanicalMaterialProperties2X3 : IfcMaterialProperties2X3
    {
        private IfcDynamicViscosityMeasure2X3 dynamicViscosity;
        private IfcModulusOfElasticityMeasure2X3 youngModulus;
        private IfcModulusOfElasticityMeasure2X3 shearModulus;
        private IfcPositiveRatioMeasure2X3 poissonRatio;
        private IfcThermalExpansionCoefficientMeasure2X3 thermalExpansionCoefficient;

        /// <summary>
        /// Optional property with index 0;
    /// Get: DynamicViscosity </summary>
        [EntityAttributeAttribute()]
        public IfcDynamicViscosityMeasure2X3 DynamicViscosity
        {
            get { return this.dynamicViscosity; }
            set { this.dynamicViscosity = value; }
        }
        /// <summary>
        /// Optional property with index 1;
    /// Get: YoungModulus </summary>
        [EntityAttributeAttribute()]
        public IfcModulusOfElasticityMeasure2X3 YoungModulus
        {
            get { return this.youngModulus; }
            set { this.youngModulus = value; }
        }
        /// <summary>
        /// Optional property with index 2;
    /// Get: ShearModulus </summary>
        [EntityAttributeAttribute()]
        public IfcModulusOfElasticityMeasure2X3 ShearModulus
        {
            get { return this.shearModulus; }
            set { this.shearModulus = value; }
        }
        /// <summary>
        /// Optional property with index 3;
    /// Get: PoissonRatio </summary>
        [EntityAttributeAttribute()]
        public IfcPositiveRatioMeasure2X3 PoissonRatio
        {
            get { return this.poissonRatio; }
            set { this.poissonRatio = value; }
        }
        /// <summary>
        /// Optional property with index 4;
    /// Get: ThermalExpansionCoefficient </summary>
        [EntityAttributeAttribute()]
        public IfcThermalExpansionCoefficientMeasure2X3 ThermalExpansionCoefficient
        {
            get { return this.thermalExpansionCoefficient; }
            set { this.thermalExpansionCoefficient = value; }
        }
    }
}
