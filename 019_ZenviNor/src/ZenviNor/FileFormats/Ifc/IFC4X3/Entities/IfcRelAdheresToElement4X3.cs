/*
 * Models a relationship that links one element, RelatingElement, to a collection of surface
 * features, RelatedSurfaceFeatures, on top of IfcRelDecomposes4X3. Both properties store and
 * return their fields unchanged with no checks, and setting one leaves the other untouched.
 */
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using Generator = global::System.CodeDom.Compiler.GeneratedCodeAttribute;

	[Generator("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcRelAdheresToElement4X3 : IfcRelDecomposes4X3
	{
		private IfcElement4X3 relatingElement;
		private IfcCollection<IfcSurfaceFeature4X3> relatedSurfaceFeatures;

		[EntityAttribute]
		public IfcElement4X3 RelatingElement
		{
			get
			{
				return this.relatingElement;
			}
			set
			{
				this.relatingElement = value;
			}
		}

		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcSurfaceFeature4X3))]
		public IfcCollection<IfcSurfaceFeature4X3> RelatedSurfaceFeatures
		{
			get
			{
				return this.relatedSurfaceFeatures;
			}
			set
			{
				this.relatedSurfaceFeatures = value;
			}
		}
	}
}
