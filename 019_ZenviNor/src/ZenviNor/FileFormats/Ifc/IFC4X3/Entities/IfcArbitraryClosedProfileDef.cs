namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
	using ZenviNor.FileFormats.Ifc.Serialization.Attributes;

	/// <summary>
	/// Definition from IFC4X3.
	/// </summary>
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcArbitraryClosedProfileDef : IfcProfileDef, IIfcArbitraryClosedProfileDef
	{
		private IfcCurve fier;

		IIfcCurve IIfcArbitraryClosedProfileDef.GetOuterCurve()
		{
			return this.OuterCurve;
		}

		[AttributeAttribute]
		public IfcCurve OuterCurve
		{
			get
			{
			    return this.fier;
			}
			set
			{
			    this.fier = value;
			}
		}
	}
}
