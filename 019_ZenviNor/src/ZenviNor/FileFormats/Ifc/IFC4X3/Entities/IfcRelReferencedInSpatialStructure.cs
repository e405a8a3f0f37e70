using System;
using System.Linq;
using System.CodeDom.Compiler;

using ZenviNor.FileFormats.Ifc.IFCParser;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;



namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// <para> The IfcRelReferencedInSpatialStructure relationship is used to connect elements to a spatial structure element, which provides spatial or other context for their usage, without containing them.</para>
	/// <para>HISTORY New entity in IFC2x2.</para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcRelReferencedInSpatialStructure : IfcRelConnects
	{
		private IfcCollection<IfcSpatialReferenceSelect> fkbe;
		private IfcSpatialElement fkbf;

		/// <summary>
		/// <para>IfcRelReferencedInSpatialStructure.RelatedElements : SET [1:?] OF IfcSpatialReferenceSelect: The products, which are spatial located within the space at hand (i.e. the context)</para>
		/// <para>IFC4 CHANGE: Type of the attribute changed from IfcProduct (which also included IfcSpatialElement to IfcSpatialReferenceSelect.</para>
		/// </summary>
		[IfcAttribute]
		[GenericContentsAttribute(ContentsType = typeof(IfcSpatialReferenceSelect))]
		public IfcCollection<IfcSpatialReferenceSelect> RelatedElements
		{
			get
			{
				return this.fkbe;
			}
			set
			{
				this.fkbe = value;
			}
		}
		/// <summary>
		/// <para>IfcRelReferencedInSpatialStructure.RelatingStructure : IfcSpatialElement: The spatial structure element with which the reference has to be associated (as assigned in the RelatedElements attribute)</para>
		/// </summary>
		[IfcAttribute]
		public IfcSpatialElement RelatingStructure
		{
			get
			{
				return this.fkbf;
			}
			set
			{
				this.fkbf = value;
			}
		}
	}
}
