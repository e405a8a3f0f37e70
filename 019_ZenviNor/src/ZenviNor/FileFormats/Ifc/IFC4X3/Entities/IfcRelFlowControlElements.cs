using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para> The IfcRelFlowControlElements is a binary subordinate relationship that connects a distribution flow element with zero or more distribution control element objects. The distribution control element controls the functionality of the distribution flow element.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelFlowControlElements : IfcRelConnects
	{
		private IfcCollection<IfcDistributionControlElement> fkaq;
		private IfcDistributionFlowElement fkar;

		/// <summary>
		/// <para>IfcRelFlowControlElements.RelatedControlElements : SET [0:?] OF IfcDistributionControlElement: The distribution control element that governs the function of the distribution flow element.</para>
		/// </summary>
		[IfcAttribute]
		[GenericContentsAttribute(ContentsType = typeof(IfcDistributionControlElement))]
		public IfcCollection<IfcDistributionControlElement> RelatedControlElements
		{
			get
			{
				return this.fkaq;
			}
			set
			{
				this.fkaq = value;
			}
		}
		/// <summary>
		/// <para>IfcRelFlowControlElements.RelatingFlowElement : IfcDistributionFlowElement: The distribution flow element that distributes the fluid (fluid or energy flow).</para>
		/// </summary>
		[IfcAttribute]
		public IfcDistributionFlowElement RelatingFlowElement
		{
			get
			{
				return this.fkar;
			}
			set
			{
				this.fkar = value;
			}
		}
	}
}
