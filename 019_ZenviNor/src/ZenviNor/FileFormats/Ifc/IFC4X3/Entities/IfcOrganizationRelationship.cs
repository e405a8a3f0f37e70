using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// IfcOrganizationRelationship allows the specification of relationships between two organizations, such as 
	/// those having financial interaction or those holding authority and responsibility.
	/// <para>
	/// NOTE Typical relationships may include &quot;holding a franchise of&quot; or 
	/// &quot;operating with the authority of&quot;. 
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOrganizationRelationship : IfcResourceLevelRelationship													
	{
		private IfcOrganization relatingOrganization;
		private IfcCollection<IfcOrganization> relatedOrganizations;
		/// <summary>Reference to the organization which relates to other organizations.</summary>
		[IfcProperty]
		public IfcOrganization RelatingOrganization
		{
			get { return this.relatingOrganization; }
			set { this.relatingOrganization = value; }
		}
		/// <summary>Reference to the organizations related by the relating organization.</summary>
		[IfcProperty, IfcCollection(ItemType = typeof(IfcOrganization))]
		public IfcCollection<IfcOrganization> RelatedOrganizations
		{
			get { return this.relatedOrganizations; }
			set { this.relatedOrganizations = value; }
		}
	}
}
