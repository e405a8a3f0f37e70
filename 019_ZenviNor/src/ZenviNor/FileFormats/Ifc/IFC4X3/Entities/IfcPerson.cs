namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
	using ZenviNor.FileFormats.Ifc.IFC4X3.Extensions;
	using System;
	
	/// <summary>
	/// File: Ifc4x3/IfcPerson.cs
	/// Title: The person, with definite identification as an individual human being, known to an element of the project team.
	/// NOTE   This is typically an individual, such as a person within the responsible for the contract, within the architectural practice, or within a contracting organization.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcPerson : IfcEntityBase
	{
		private IfcIdentifier identification;
		/// <summary>
		/// Title: Identification 
		/// Description:  A number (or string) used to identify the person within a given context.
		/// </summary>
		[IfcAttribute]
		public IfcIdentifier Identification
		{
			get
			{
				return identification;
			} 

			set
			{
				identification = value;
			} 
		}

		private IfcLabel familyName;
		/// <summary>
		/// Title: Family Name 
		/// Description:  This designates the family name, which is used for this person. In many western societies also known as the last name or surname. The first letters should be capitalized, followed by lower letters.
		/// </summary>
		[IfcAttribute]
		public IfcLabel FamilyName
		{
			get
			{
				return familyName;
			} 

			set
			{
				familyName = value;
			} 
		}

		private IfcLabel givenName;
		/// <summary>
		/// Title: Given Name 
		/// Description:  This designates the given name, which is associated with the person. The first letters should be capitalized, followed by lower letters.
		/// </summary>
		[IfcAttribute]
		public IfcLabel GivenName
		{
			get
			{
				return givenName;
			} 

			set
			{
				givenName = value;
			} 
		}

		private IfcCollection<IfcLabel> middleNames;
		/// <summary>
		/// Title: Middle Names 
		/// Description:  This designates the list of names, which are the middle names of the person.
		/// </summary>
		[IfcAttribute]
		[IfcCollectionItemType(ItemType = typeof(IfcLabel))]
		public IfcCollection<IfcLabel> MiddleNames
		{
			get
			{
				return middleNames;
			} 

			set
			{
				middleNames = value;
			} 
		}

		private IfcCollection<IfcLabel> prefixTitles;
		/// <summary>
		/// Title: Prefix Titles 
		/// Description:  This designates the prefix title, which is used for this person in a formal address, e.g. in a letter. A list of prefix titles is possible in case more than one person are addressed, or if the person addressed has different prefix titles.
		/// </summary>
		[IfcAttribute]
		[IfcCollectionItemType(ItemType = typeof(IfcLabel))]
		public IfcCollection<IfcLabel> PrefixTitles
		{
			get
			{
				return prefixTitles;
			} 

			set
			{
				prefixTitles = value;
			} 
		}

		private IfcCollection<IfcLabel> suffixTitles;
		/// <summary>
		/// Title: Suffix Titles 
		/// Description:  This designates the suffix title, which is used for this person in a formal address, e.g. in a letter. A list of suffix titles is possible in case more than one person are addressed, or if the person addressed has different suffix titles.
		/// </summary>
		[IfcAttribute]
		[IfcCollectionItemType(ItemType = typeof(IfcLabel))]
		public IfcCollection<IfcLabel> SuffixTitles
		{
			get
			{
				return suffixTitles;
			} 

			set
			{
				suffixTitles = value;
			} 
		}

		private IfcCollection<IfcActorRole> roles;
		/// <summary>
		/// Title: Roles 
		/// Description:  The list of named role, which can be assigned to this person and which define the function this actor fulfills.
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

		private IfcCollection<IfcAddress> addresses;
		/// <summary>
		/// Title: Addresses 
		/// Description: the list of Addresses, which can be assigned to this person.
		/// </summary>
		[IfcAttribute]
		[IfcCollectionItemType(ItemType = typeof(IfcAddress))]
		public IfcCollection<IfcAddress> Addresses
		{
			get
			{
				return addresses;
			} 

			set
			{
				addresses = value;
			} 
		}

		private bool IsPersonOf(IfcPersonAndOrganization personAndOrganization)
		{
			if (personAndOrganization.ThePerson != null)
			{
				return personAndOrganization.ThePerson.Equals(this);
			}
			else
			{
				return false;
			}
		}
	} 
}
