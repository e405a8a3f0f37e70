using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.ModelProperties;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcMechanicalSteelMaterialProperties : IfcMechanicalMaterialProperties
	{
		private IfcPressureMeasure yieldStress;
		private IfcPressureMeasure ultimateStress;
		private IfcPositiveRatioMeasure ultimateStrain;
		private IfcModulusOfElasticityMeasure hardeningModule;
		private IfcPressureMeasure proportionalStress;
		private IfcPositiveRatioMeasure plasticStrain;
		private IfcCollection<IfcRelaxation> relaxations = new IfcCollection<IfcRelaxation>();

		/// <summary>
		/// IfcMechanicalSteelMaterialProperties.YieldStress, type IfcPressureMeasure
		/// </summary>
		[ModelProperty]
		public IfcPressureMeasure YieldStress
		{
			get { return this.yieldStress; }
			set { this.yieldStress = value; }
		}

		/// <summary>
		/// IfcMechanicalSteelMaterialProperties.UltimateStress, type IfcPressureMeasure
		/// </summary>
		[ModelProperty]
		public IfcPressureMeasure UltimateStress
		{
			get { return this.ultimateStress; }
			set { this.ultimateStress = value; }
		}

		/// <summary>
		/// IfcMechanicalSteelMaterialProperties.UltimateStrain, type IfcPositiveRatioMeasure
		/// </summary>
		[ModelProperty]
		public IfcPositiveRatioMeasure UltimateStrain
		{
			get { return this.ultimateStrain; }
			set { this.ultimateStrain = value; }
		}

		/// <summary>
		/// IfcMechanicalSteelMaterialProperties.HardeningModule, type IfcModulusOfElasticityMeasure
		/// </summary>
		[ModelProperty]
		public IfcModulusOfElasticityMeasure HardeningModule
		{
			get { return this.hardeningModule; }
			set { this.hardeningModule = value; }
		}

		/// <summary>
		/// IfcMechanicalSteelMaterialProperties.ProportionalStress, type IfcPressureMeasure
		/// </summary>
		[ModelProperty]
		public IfcPressureMeasure ProportionalStress
		{
			get { return this.proportionalStress; }
			set { this.proportionalStress = value; }
		}

		/// <summary>
		/// IfcMechanicalSteelMaterialProperties.PlasticStrain, type IfcPositiveRatioMeasure
		/// </summary>
		[ModelProperty]
		public IfcPositiveRatioMeasure PlasticStrain
		{
			get { return this.plasticStrain; }
			set { this.plasticStrain = value; }
		}

		/// <summary>
		/// IfcMechanicalSteelMaterialProperties.Relaxations, type IfcRelaxation
		/// </summary>
		[ModelProperty]
		[CollectionItemType(ItemType = typeof(IfcRelaxation))]
		public IfcCollection<IfcRelaxation> Relaxations
		{
			get { return this.relaxations; }
			set { this.relaxations = value; }
		}

	} // class IfcMechanicalSteelMaterialProperties
} // ZenviNor.FileFormats.Ifc.IFC2X3.Entities namespace
