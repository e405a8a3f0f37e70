namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcChillerType : IfcEnergyConversionDeviceType
	{
		private IfcChillerTypeEnum? _predefinedType; 
		/// <summary>&lt;para&gt;Particular predefined type that is provided, if any of the predefined types for this entity does not suite. In this case the predefined type is set to USERDEFINED.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcChillerTypeEnum? PredefinedType { get { return _predefinedType; } set { _predefinedType = value; } }
	}
}
