namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcOrganizationRelationship : IfcResourceLevelRelationship
	{
		private IfcOrganization relatingOrganization = default(IfcOrganization);
		private IfcCollection<IfcOrganization> relatedOrganizations = default(IfcCollection<IfcOrganization>);
		[zkb]
		public IfcOrganization RelatingOrganization
		{
			get { return this.relatingOrganization; }
			set { this.relatingOrganization = value; }
		}

		[zkb]
		[yzj(fsyq = typeof(IfcOrganization))]
		public IfcCollection<IfcOrganization> RelatedOrganizations
		{
			get { return this.relatedOrganizations; }
			set { this.relatedOrganizations = value; }
		}
	}
}
