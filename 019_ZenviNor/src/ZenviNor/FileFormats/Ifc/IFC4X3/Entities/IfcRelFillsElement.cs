using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para> The IfcRelFillsElement class defines the informal and formal aggregation of building elements (as IfcElement objects) with opening elements (by IfcOpeningElement). It allows for the explicit definition of openings (e.g. in walls) that are filled by doors or windows.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelFillsElement : IfcRelConnects
	{
		private IfcOpeningElement fkao;
		private IfcElement fkap;

		/// <summary>
		/// <para>IfcRelFillsElement.RelatingOpeningElement : IfcOpeningElement: The opening that is being filled by the building element.</para>
		/// </summary>
		[IfcAttribute]
		public IfcOpeningElement RelatingOpeningElement
		{
			get
			{
				return this.fkao;
			}
			set
			{
				this.fkao = value;
			}
		}
		/// <summary>
		/// <para>IfcRelFillsElement.RelatedBuildingElement : IfcElement: The building element that is used to fill the opening. The building element may also be of type IfcElementComponent.</para>
		/// </summary>
		[IfcAttribute]
		public IfcElement RelatedBuildingElement
		{
			get
			{
				return this.fkap;
			}
			set
			{
				this.fkap = value;
			}
		}
	}
}
