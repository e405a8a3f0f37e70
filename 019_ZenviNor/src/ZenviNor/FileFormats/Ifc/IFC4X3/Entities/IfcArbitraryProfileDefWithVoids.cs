namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using System.CodeDom.Compiler;
	using System.Linq;
	using System.Runtime.CompilerServices;
	using Types;
	using ZenviNor.FileFormats.Ifc.Serialization.Attributes;

	/// <summary>
	/// Definition from IFC4X3.
	/// </summary>
	[GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcArbitraryProfileDefWithVoids : IfcArbitraryClosedProfileDef
	{
		private IfcCollection<IfcCurve> fiet;

		[AttributeAttribute]
		[CollectionDefiningTypeAttribute(DefiningType = typeof(IfcCurve))]
		public IfcCollection<IfcCurve> InnerCurves
		{
			get
			{
			    return this.fiet;
			}
			set
			{
			    this.fiet = value;
			}
		}
	}
}
