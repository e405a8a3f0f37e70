namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Enums;
    using ZenviNor.FileFormats.Ifc.IFC4.Interfaces;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	
	public class IfcCircleProfileDef : IfcParameterizedProfileDef, ICircleProfileDef
	{
		private IfcPositiveLengthMeasure _radius; 
		/// <summary>&lt;para&gt;The radius of the circle forming this profile.&lt;/para&gt;</summary>
		[EntityMember]
		public IfcPositiveLengthMeasure Radius { get { return _radius; } set { _radius = value; } }

		double ICircleProfileDef.GetRadius() => this.Radius.Value.Value;
	}
}
