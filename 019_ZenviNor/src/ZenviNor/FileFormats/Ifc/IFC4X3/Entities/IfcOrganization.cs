using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// This entity is defined to describe any organization that may occur in Building Application. It may be used to 
	/// describe owners, designers, etc. 
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOrganization : IfcEntityBase													
	{
		private IfcIdentifier identification;
		private IfcLabel name;
		private IfcText description;
		private IfcCollection<IfcActorRole> roles;
		private IfcCollection<IfcAddress> addresses;
		/// <summary>
		/// Get or set Identification attribute of IfcOrganization entity
		/// <para> Short name or code to identify the organization.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcIdentifier Identification
		{
			get { return this.identification; }
			set { this.identification = value; }
		}
		/// <summary>
		/// Get or set Name attribute of IfcOrganization entity
		/// <para> Name of the organization.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcLabel Name
		{
			get { return this.name; }
			set { this.name = value; }
		}
		/// <summary>
		/// Get or set Description attribute of IfcOrganization entity
		/// <para> Additional description of the organization.	 </para>
		/// </summary>
		[IfcProperty]
		public IfcText Description
		{
			get { return this.description; }
			set { this.description = value; }
		}
		/// <summary>Roles performed by this organization.</summary>
		[IfcProperty, IfcCollection(ItemType = typeof(IfcActorRole))]
		public IfcCollection<IfcActorRole> Roles
		{
			get { return this.roles; }
			set { this.roles = value; }
		}
		/// <summary>Addresses through which this organization can be reached.</summary>
		[IfcProperty, IfcCollection(ItemType = typeof(IfcAddress))]
		public IfcCollection<IfcAddress> Addresses
		{
			get { return this.addresses; }
			set { this.addresses = value; }
		}
		#region Custom Implementation
		bool OrganizationInverseContainsRelatedOrganizations(IfcOrganizationRelationship rel)
		{ if (rel.RelatedOrganizations != null) { return rel.RelatedOrganizations.Contains(this); } else { return false; } }

		bool OrganizationInverseEquals(IfcOrganizationRelationship rel)
		{ if (rel.RelatingOrganization != null) { return rel.RelatingOrganization.Equals(this); } else { return false; } }
		bool OrganizationInverseEquals(IfcPersonAndOrganization rel)
		{ if (rel.TheOrganization != null) { return rel.TheOrganization.Equals(this); } else { return false; } }
		#endregion

	}
}
