namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcMechanicalSteelMaterialProperties2X3 : ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMechanicalMaterialProperties2X3
	{

		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPressureMeasure2X3 yieldStress;

		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPressureMeasure2X3 ultimateStress;

		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveRatioMeasure2X3 ultimateStrain;

		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfElasticityMeasure2X3 hardeningModule;

		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPressureMeasure2X3 proportionalStress;

		private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveRatioMeasure2X3 plasticStrain;

		private IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelaxation2X3> relaxations;

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPressureMeasure2X3 YieldStress
		{
			get
			{
				return this.yieldStress;
			}
			set
			{
				this.yieldStress = value;
			}
		}

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPressureMeasure2X3 UltimateStress
		{
			get
			{
				return this.ultimateStress;
			}
			set
			{
				this.ultimateStress = value;
			}
		}

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveRatioMeasure2X3 UltimateStrain
		{
			get
			{
				return this.ultimateStrain;
			}
			set
			{
				this.ultimateStrain = value;
			}
		}

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcModulusOfElasticityMeasure2X3 HardeningModule
		{
			get
			{
				return this.hardeningModule;
			}
			set
			{
				this.hardeningModule = value;
			}
		}

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPressureMeasure2X3 ProportionalStress
		{
			get
			{
				return this.proportionalStress;
			}
			set
			{
				this.proportionalStress = value;
			}
		}

		[EntityAttribute]
		public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPositiveRatioMeasure2X3 PlasticStrain
		{
			get
			{
				return this.plasticStrain;
			}
			set
			{
				this.plasticStrain = value;
			}
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelaxation2X3))]
		public IfcCollection<ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelaxation2X3> Relaxations
		{
			get
			{
				return this.relaxations;
			}
			set
			{
				this.relaxations = value;
			}
		}
	}
}
