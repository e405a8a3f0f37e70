using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOrganization : IfcEntityBase
	{
		private IfcIdentifier identification = default(IfcIdentifier);
		private IfcLabel name = default(IfcLabel);
		private IfcText description = default(IfcText);
		private IfcCollection<IfcActorRole> roles = default(IfcCollection<IfcActorRole>);
		private IfcCollection<IfcAddress> addresses = default(IfcCollection<IfcAddress>);
		[zkb]
		public IfcIdentifier Identification
		{
			get { return this.identification; }
			set { this.identification = value; }
		}

		[zkb]
		public IfcLabel Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		[zkb]
		public IfcText Description
		{
			get { return this.description; }
			set { this.description = value; }
		}

		[zkb]
		[yzj(fsyq = typeof(IfcActorRole))]
		public IfcCollection<IfcActorRole> Roles
		{
			get { return this.roles; }
			set { this.roles = value; }
		}

		[zkb]
		[yzj(fsyq = typeof(IfcAddress))]
		public IfcCollection<IfcAddress> Addresses
		{
			get { return this.addresses; }
			set { this.addresses = value; }
		}

		private bool IsRelatedIn(IfcOrganizationRelationship relationship)
		{
			return relationship.RelatedOrganizations != null && relationship.RelatedOrganizations.Contains(this);
		}

		private bool IsRelatingIn(IfcOrganizationRelationship relationship)
		{
			return relationship.RelatingOrganization != null && relationship.RelatingOrganization.Equals(this);
		}

		private bool IsOrganizationOf(IfcPersonAndOrganization personAndOrganization)
		{
			return personAndOrganization.TheOrganization != null && personAndOrganization.TheOrganization.Equals(this);
		}
	}
}
