using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.ModelProperties;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMechanicalMaterialProperties : IfcMaterialProperties
	{
		private IfcDynamicViscosityMeasure dynamicViscosity;
		private IfcModulusOfElasticityMeasure youngModulus;
		private IfcModulusOfElasticityMeasure shearModulus;
		private IfcPositiveRatioMeasure poissonRatio;
		private IfcThermalExpansionCoefficientMeasure thermalExpansionCoefficient;

		/// <summary>
		/// IfcMechanicalMaterialProperties.DynamicViscosity, type IfcDynamicViscosityMeasure
		/// </summary>
		[ModelProperty]
		public IfcDynamicViscosityMeasure DynamicViscosity
		{
			get { return this.dynamicViscosity; }
			set { this.dynamicViscosity = value; }
		}

		/// <summary>
		/// IfcMechanicalMaterialProperties.YoungModulus, type IfcModulusOfElasticityMeasure
		/// </summary>
		[ModelProperty]
		public IfcModulusOfElasticityMeasure YoungModulus
		{
			get { return this.youngModulus; }
			set { this.youngModulus = value; }
		}

		/// <summary>
		/// IfcMechanicalMaterialProperties.ShearModulus, type IfcModulusOfElasticityMeasure
		/// </summary>
		[ModelProperty]
		public IfcModulusOfElasticityMeasure ShearModulus
		{
			get { return this.shearModulus; }
			set { this.shearModulus = value; }
		}

		/// <summary>
		/// IfcMechanicalMaterialProperties.PoissonRatio, type IfcPositiveRatioMeasure
		/// </summary>
		[ModelProperty]
		public IfcPositiveRatioMeasure PoissonRatio
		{
			get { return this.poissonRatio; }
			set { this.poissonRatio = value; }
		}

		/// <summary>
		/// IfcMechanicalMaterialProperties.ThermalExpansionCoefficient, type IfcThermalExpansionCoefficientMeasure
		/// </summary>
		[ModelProperty]
		public IfcThermalExpansionCoefficientMeasure ThermalExpansionCoefficient
		{
			get { return this.thermalExpansionCoefficient; }
			set { this.thermalExpansionCoefficient = value; }
		}

	} // class IfcMechanicalMaterialProperties
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities namespace
