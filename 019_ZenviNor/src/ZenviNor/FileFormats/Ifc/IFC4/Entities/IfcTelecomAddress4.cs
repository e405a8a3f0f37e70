using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
	/// <summary>
	/// The IfcTelecomAddress provides the capability to record communication
	/// details for an organization or person, e.g. on a business card.
	/// <para>
	/// HISTORY New entity in IFC Release 2x.
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisibleAttribute(false)]
	public class IfcTelecomAddress4 : IfcAddress4
	{
		private IfcCollection<IfcLabel4> telephoneNumbers;
		private IfcCollection<IfcLabel4> facsimileNumbers;
		private IfcLabel4 pagerNumber;
		private IfcCollection<IfcLabel4> electronicMailAddresses;
		private IfcURIReference4 wwwHomePageUrl;
		private IfcCollection<IfcURIReference4> messagingIds;

		/// <summary>
		/// Actual set of telephone numbers [TELEVOICE] to reach the
		/// party with the Telecom Address.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcLabel4))]
		public IfcCollection<IfcLabel4> TelephoneNumbers
		{
			get { return this.telephoneNumbers; }
			set { this.telephoneNumbers = value; }
		}
		/// <summary>
		/// Actual set of facsimile numbers [TELEFAX] to reach the
		/// party with the Telecom Address.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcLabel4))]
		public IfcCollection<IfcLabel4> FacsimileNumbers
		{
			get { return this.facsimileNumbers; }
			set { this.facsimileNumbers = value; }
		}
		/// <summary>
		/// Actual pager number [PAGER] to reach the contact with the
		/// Telecom Address.
		/// </summary>
		[EntityAttribute]
		public IfcLabel4 PagerNumber
		{
			get { return this.pagerNumber; }
			set { this.pagerNumber = value; }
		}
		/// <summary>
		/// Actual set of Electronic Mail address [Email] to reach
		/// the party with the Telecom Address.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcLabel4))]
		public IfcCollection<IfcLabel4> ElectronicMailAddresses
		{
			get { return this.electronicMailAddresses; }
			set { this.electronicMailAddresses = value; }
		}
		/// <summary>
		/// Actual WWW uniform resource locator of this Telecom Address [URL].
		/// </summary>
		[EntityAttribute]
		public IfcURIReference4 WWWHomePageURL
		{
			get { return this.wwwHomePageUrl; }
			set { this.wwwHomePageUrl = value; }
		}
		/// <summary>
		/// Set of messaging identifiers or addresses to reach the party
		/// with the Telecom Address.
		/// </summary>
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcURIReference4))]
		public IfcCollection<IfcURIReference4> MessagingIDs
		{
			get { return this.messagingIds; }
			set { this.messagingIds = value; }
		}
	} // class IfcTelecomAddress4
} // namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
