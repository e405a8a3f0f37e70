namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using IfcAssemblyPlaceEnum2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcAssemblyPlaceEnum2X3;
	using IfcElementAssemblyTypeEnum2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcElementAssemblyTypeEnum2X3;

	using System.Xml.Serialization;


	//ENTITY
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcElementAssembly2X3 : IfcElement2X3
	{
		private IfcAssemblyPlaceEnum2X3? assemblyPlace;

		private IfcElementAssemblyTypeEnum2X3? predefinedType;

		/// <summary>
		/// Gets or sets the AssemblyPlace.
		/// </summary>
		[EntityAttribute]
		public IfcAssemblyPlaceEnum2X3? AssemblyPlace
		{
			get
			{
				return this.assemblyPlace;
			}
			set
			{
				this.assemblyPlace = value;
			}
		}

		/// <summary>
		/// Gets or sets the PredefinedType.
		/// </summary>
		[EntityAttribute]
		public IfcElementAssemblyTypeEnum2X3? PredefinedType
		{
			get
			{
				return this.predefinedType;
			}
			set
			{
				this.predefinedType = value;
			}
		}
	}
}
