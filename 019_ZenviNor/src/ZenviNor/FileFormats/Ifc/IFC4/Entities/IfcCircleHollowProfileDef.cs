namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcCircleHollowProfileDef : IfcCircleProfileDef
	{
		private IfcPositiveLengthMeasure _wallThickness; 
		/// <summary>&lt;para&gt;Wall thickness of the hollow circle profile. The value is measured towards the center, with its limit at the radius. An IfcPositiveLengthMeasure value has to be selected at least of size of &quot;greater than zero&quot;.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcPositiveLengthMeasure WallThickness { get { return _wallThickness; } set { _wallThickness = value; } }
	}
}
