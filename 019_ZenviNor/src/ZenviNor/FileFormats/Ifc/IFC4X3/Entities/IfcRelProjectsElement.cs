using System.Linq;
using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para>The IfcRelProjectsElement class defines the aggregation of IfcFeatureElementAddition objects into an IfcElement that is projected from one of its sides.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelProjectsElement : IfcRelDecomposes
	{
		private IfcElement fkbc;
		private IfcFeatureElementAddition fkbd;

		/// <summary>
		/// <para>IfcRelProjectsElement.RelatingElement : IfcElement: The element to which the features are projected from one of its sides.</para>
		/// </summary>
		[IfcAttribute]
		public IfcElement RelatingElement
		{
			get
			{
				return this.fkbc;
			}
			set
			{
				this.fkbc = value;
			}
		}
		/// <summary>
		/// <para>IfcRelProjectsElement.RelatedFeatureElement: The features that project from one of the sides of the element.</para>
		/// </summary>
		[IfcAttribute]
		public IfcFeatureElementAddition RelatedFeatureElement
		{
			get
			{
				return this.fkbd;
			}
			set
			{
				this.fkbd = value;
			}
		}
	}
}
