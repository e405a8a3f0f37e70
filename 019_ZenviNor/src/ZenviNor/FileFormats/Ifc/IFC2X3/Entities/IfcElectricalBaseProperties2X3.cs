namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using IfcElectricCurrentEnum2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElectricCurrentEnum2X3;
	using IfcElectricCurrentMeasure2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElectricCurrentMeasure2X3;
	using IfcElectricVoltageMeasure2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElectricVoltageMeasure2X3;
	using IfcFrequencyMeasure2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcFrequencyMeasure2X3;
	using IfcPowerMeasure2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcPowerMeasure2X3;

	using System.Xml.Serialization;


	//ENTITY
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcElectricalBaseProperties2X3 : IfcEnergyProperties2X3
	{
		private IfcElectricCurrentEnum2X3? electricCurrentType;

		private IfcElectricVoltageMeasure2X3 inputVoltage;

		private IfcFrequencyMeasure2X3 inputFrequency;

		private IfcElectricCurrentMeasure2X3 fullLoadCurrent;

		private IfcElectricCurrentMeasure2X3 minimumCircuitCurrent;

		private IfcPowerMeasure2X3 maximumPowerInput;

		private IfcPowerMeasure2X3 ratedPowerInput;

		private long inputPhase;

		/// <summary>
		/// Gets or sets the ElectricCurrentType.
		/// </summary>
		[EntityAttribute]
		public IfcElectricCurrentEnum2X3? ElectricCurrentType
		{
			get
			{
				return this.electricCurrentType;
			}
			set
			{
				this.electricCurrentType = value;
			}
		}

		/// <summary>
		/// Gets or sets the InputVoltage.
		/// </summary>
		[EntityAttribute]
		public IfcElectricVoltageMeasure2X3 InputVoltage
		{
			get
			{
				return this.inputVoltage;
			}
			set
			{
				this.inputVoltage = value;
			}
		}

		/// <summary>
		/// Gets or sets the InputFrequency.
		/// </summary>
		[EntityAttribute]
		public IfcFrequencyMeasure2X3 InputFrequency
		{
			get
			{
				return this.inputFrequency;
			}
			set
			{
				this.inputFrequency = value;
			}
		}

		/// <summary>
		/// Gets or sets the FullLoadCurrent.
		/// </summary>
		[EntityAttribute]
		public IfcElectricCurrentMeasure2X3 FullLoadCurrent
		{
			get
			{
				return this.fullLoadCurrent;
			}
			set
			{
				this.fullLoadCurrent = value;
			}
		}

		/// <summary>
		/// Gets or sets the MinimumCircuitCurrent.
		/// </summary>
		[EntityAttribute]
		public IfcElectricCurrentMeasure2X3 MinimumCircuitCurrent
		{
			get
			{
				return this.minimumCircuitCurrent;
			}
			set
			{
				this.minimumCircuitCurrent = value;
			}
		}

		/// <summary>
		/// Gets or sets the MaximumPowerInput.
		/// </summary>
		[EntityAttribute]
		public IfcPowerMeasure2X3 MaximumPowerInput
		{
			get
			{
				return this.maximumPowerInput;
			}
			set
			{
				this.maximumPowerInput = value;
			}
		}

		/// <summary>
		/// Gets or sets the RatedPowerInput.
		/// </summary>
		[EntityAttribute]
		public IfcPowerMeasure2X3 RatedPowerInput
		{
			get
			{
				return this.ratedPowerInput;
			}
			set
			{
				this.ratedPowerInput = value;
			}
		}

		/// <summary>
		/// Gets or sets the InputPhase.
		/// </summary>
		[EntityAttribute]
		public long InputPhase
		{
			get
			{
				return this.inputPhase;
			}
			set
			{
				this.inputPhase = value;
			}
		}
	}
}
