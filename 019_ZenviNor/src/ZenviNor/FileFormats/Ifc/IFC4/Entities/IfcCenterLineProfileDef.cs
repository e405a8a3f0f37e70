namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcCenterLineProfileDef : IfcArbitraryOpenProfileDef
	{
		private IfcPositiveLengthMeasure _thickness; 
		/// <summary>&lt;para&gt;The thickness of the profile, cardinality one. Cardinality Clarification: This attribute is moved from subtype IfcCShapeProfileDef down to this entity, based on user requests, as the attribute is useful format-independent for centerline based profile definition.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcPositiveLengthMeasure Thickness { get { return _thickness; } set { _thickness = value; } }
	}
}
