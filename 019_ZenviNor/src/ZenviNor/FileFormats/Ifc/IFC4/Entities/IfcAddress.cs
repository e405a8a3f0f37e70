using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>Primary interface description : <strong>IfcAddress</strong><para>
	/// A structured address usually used in the building services domain. To convey addressing information of persons, their roles, and their organizational affiliation this entity is provided.
	/// <para>An address should at least either indicate the address lines, or the town or the postal box number or a combination thereof. Country and region information should be given as well where applicable.</para>
	/// <para>An address can be assigned to a person. It also may be assigned to the person's organization or both - person and organization as it is the case for work addresses.</para></para></strong></summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class IfcAddress4 : IfcEntityBase
	{
		private Nullable<IfcAddressTypeEnum4> purpose;
		private IfcText4 description;
		private IfcLabel4 userDefinedPurpose;
		/// <summary>Interface description: <strong>Purpose</strong><para>
		/// The purpose for which an address is used.
		/// </para></summary>
		/// <remarks>
		/// <para>The purpose of an address usually is utilized to indicate that a particular address is used in a certain situation, such as for correspondence, or for a work place. This is usually set as an enumerator listed within the <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAddressTypeEnum4" />.</para></remarks>
		[EntityAttribute]
		public Nullable<IfcAddressTypeEnum4> Purpose
		{
			get
			{
				return purpose;
			}
			set
			{
				purpose = value;
			}
		}
		/// <summary>Interface description: <strong>Description</strong><para>
		/// The description of the address.
		/// </para></summary>
		/// <remarks>
		/// <para>The description is composed of a descriptive name used to provide further information about the address.</para></remarks>
		[EntityAttribute]
		public IfcText4 Description
		{
			get
			{
				return description;
			}
			set
			{
				description = value;
			}
		}
		/// <summary>Interface description: <strong>UserDefinedPurpose</strong><para>
		/// The purpose for which the address is used when the pre-defined list is not sufficient.
		/// </para></summary>
		/// <remarks>
		/// <para>Indicated here is a specific non-standard purpose utilized by a specific country or regional standard. It should only be set when <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAddressTypeEnum4" /> is set to <see cref="F:ZenviNor.FileFormats.Ifc.IFC4.Types.IfcAddressTypeEnum4.USERDEFINED" />.</para></remarks>
		[EntityAttribute]
		public IfcLabel4 UserDefinedPurpose
		{
			get
			{
				return userDefinedPurpose;
			}
			set
			{
				userDefinedPurpose = value;
			}
		}
		private bool IsAddressOfPerson(IfcPerson4 person)
		{
			if (person.Addresses == null)
			{
				return false;
			}
			return person.Addresses.Contains(this);
		}
		private bool IsAddressOfOrganization(IfcOrganization4 organization)
		{
			if (organization.Addresses == null)
			{
				return false;
			}
			return organization.Addresses.Contains(this);
		}
	}
}
