namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcChimney : IfcBuildingElement
	{
		private IfcChimneyTypeEnum? _predefinedType; 
		/// <summary>&lt;para&gt;Identifies the predefined types of a chimney element from which the type required may be set.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcChimneyTypeEnum? PredefinedType { get { return _predefinedType; } set { _predefinedType = value; } }
	}
}
