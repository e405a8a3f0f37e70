namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	using System.Collections.Generic;
	
	/// <summary>
	/// File: Ifc4x3/IfcPersonAndOrganization.cs
	/// Title: An association of a particular person acting in a particular capacity for a particular organization.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPersonAndOrganization : IfcEntityBase
	{
		private IfcPerson thePerson;
		/// <summary>
		/// Title: ThePerson 
		/// Description:  Reference to the person
		/// </summary>
		[IfcAttribute]
		public IfcPerson ThePerson
		{
			get
			{
				return thePerson;
			} 

			set
			{
				thePerson = value;
			} 
		}

		private IfcOrganization theOrganization;
		/// <summary>
		/// Title: TheOrganization 
		/// Description:  Reference to the organization
		/// </summary>
		[IfcAttribute]
		public IfcOrganization TheOrganization
		{
			get
			{
				return theOrganization;
			} 

			set
			{
				theOrganization = value;
			} 
		}

		private IfcCollection<IfcActorRole> roles;
		/// <summary>
		/// Title: Roles 
		/// Description:  List of the roles of this person in relation with the designated organization.
		/// </summary>
		[IfcAttribute]
		[IfcCollectionItemType(ItemType = typeof(IfcActorRole))]
		public IfcCollection<IfcActorRole> Roles
		{
			get
			{
				return roles;
			} 

			set
			{
				roles = value;
			} 
		}
	} 
}
