namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	
	/// <summary>
	/// File: Ifc4x3/IfcPhysicalSimpleQuantity.cs
	/// Title: The  IfcPhysicalSimpleQuantity defines a specialization of the IfcPhysicalQuantity to exchange single values of physical quantities.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcPhysicalSimpleQuantity : IfcPhysicalQuantity
	{
		private IfcNamedUnit unit;
		/// <summary>
		/// Title: Unit 
		/// Description:  The unit of the simple quantity. If assigned, the unit needs to be consistent with the quantity definition (e.g. a length quantity to be assigned with length unit). If not assigned then derived units consistent with the applicable schematic definition are used (e.g. SI units). Examples of units are IfcMassUnit in kg, IfcTimeUnit in sec.
		/// </summary>
		[IfcAttribute]
		public IfcNamedUnit Unit
		{
			get
			{
				return unit;
			} 

			set
			{
				unit = value;
			} 
		}
	} 
}
