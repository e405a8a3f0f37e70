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
	public class IfcArbitraryOpenProfileDef : IfcProfileDef, IIfcArbitraryOpenProfileDef
	{
		private IfcBoundedCurve fies;

		IIfcCurve IIfcArbitraryOpenProfileDef.GetCurve()
		{
			return this.Curve;
		}

		[AttributeAttribute]
		public IfcBoundedCurve Curve
		{
			get
			{
			    return this.fies;
			}
			set
			{
			    this.fies = value;
			}
		}
	}
}
