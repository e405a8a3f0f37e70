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
	public class IfcAnnotationFillArea : IfcGeometricRepresentationItem
	{
		private IfcCurve fide;
		private IfcCollection<IfcCurve> fidf;

		[AttributeAttribute]
		public IfcCurve OuterBoundary
		{
			get
			{
			    return this.fide;
			}
			set
			{
			    this.fide = value;
			}
		}

		[AttributeAttribute]
		[CollectionDefiningTypeAttribute(DefiningType = typeof(IfcCurve))]
		public IfcCollection<IfcCurve> InnerBoundaries
		{
			get
			{
			    return this.fidf;
			}
			set
			{
			    this.fidf = value;
			}
		}
	}
}
