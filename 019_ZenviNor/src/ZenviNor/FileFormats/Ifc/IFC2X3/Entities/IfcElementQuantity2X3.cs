namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using IfcLabel2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLabel2X3;

	using System.Xml.Serialization;


	//ENTITY
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcElementQuantity2X3 : IfcPropertySetDefinition2X3
	{
		private IfcLabel2X3 methodOfMeasurement;

		private IfcCollection<IfcPhysicalQuantity2X3> quantities;

		/// <summary>
		/// Gets or sets the MethodOfMeasurement.
		/// </summary>
		[EntityAttribute]
		public IfcLabel2X3 MethodOfMeasurement
		{
			get
			{
				return this.methodOfMeasurement;
			}
			set
			{
				this.methodOfMeasurement = value;
			}
		}

		/// <summary>
		/// Gets or sets the Quantities.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcPhysicalQuantity2X3))]
		public IfcCollection<IfcPhysicalQuantity2X3> Quantities
		{
			get
			{
				return this.quantities;
			}
			set
			{
				this.quantities = value;
			}
		}
	}
}
