namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using IfcElectricDistributionPointFunctionEnum2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElectricDistributionPointFunctionEnum2X3;
	using IfcLabel2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3;

	using System.Xml.Serialization;


	//ENTITY
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcElectricDistributionPoint2X3 : IfcFlowController2X3
	{
		private IfcElectricDistributionPointFunctionEnum2X3? distributionPointFunction;

		private IfcLabel2X3 userDefinedFunction;

		/// <summary>
		/// Gets or sets the DistributionPointFunction.
		/// </summary>
		[EntityAttribute]
		public IfcElectricDistributionPointFunctionEnum2X3? DistributionPointFunction
		{
			get
			{
				return this.distributionPointFunction;
			}
			set
			{
				this.distributionPointFunction = value;
			}
		}

		[EntityAttribute]
		public IfcLabel2X3 UserDefinedFunction
		{
			get
			{
				return this.userDefinedFunction;
			}
			set
			{
				this.userDefinedFunction = value;
			}
		}
	}
}
