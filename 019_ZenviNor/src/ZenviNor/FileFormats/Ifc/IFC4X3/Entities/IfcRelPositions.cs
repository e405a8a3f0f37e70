using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para>The IfcRelPositions relationship supplies positional information for products. The positional information is applied using the local placement of the relating positioning element.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelPositions : IfcRelConnects
	{
		private IfcPositioningElement fkba;
		private IfcCollection<IfcProduct> fkbb;

		/// <summary>
		/// <para>IfcRelPositions.RelatingPositioningElement : IfcPositioningElement: The IfcPositioningElement whose IfcLocalPlacement attribute will be used by the RelatedProducts to infer their physical location relative in the real work</para>
		/// </summary>
		[IfcAttribute]
		public IfcPositioningElement RelatingPositioningElement
		{
			get
			{
				return this.fkba;
			}
			set
			{
				this.fkba = value;
			}
		}
		/// <summary>
		/// <para>IfcRelPositions.RelatedProducts: The products whose physical location is inferred based on the IfcLocalPlacement of the RelatingPositioningElement.</para>
		/// </summary>
		[IfcAttribute]
		[GenericContentsAttribute(ContentsType = typeof(IfcProduct))]
		public IfcCollection<IfcProduct> RelatedProducts
		{
			get
			{
				return this.fkbb;
			}
			set
			{
				this.fkbb = value;
			}
		}
	}
}
