using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Tagging
{
	/// <summary>
	/// Represents the tag category of corporate properties.
	/// </summary>
	[ComVisible(false)]
	public class CorporateTagCategory : TagCategory
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CorporateTagCategory" /> class.
		/// </summary>
		internal CorporateTagCategory()
		{
			// As in the content category, each tag takes this instance as its category, and only
			// the library can create it.
			this.Company = new PropertyTag(DocumentPropertyNames.CorporateCompany, this);
			this.Manager = new PropertyTag(DocumentPropertyNames.CorporateManager, this);
		}

		/// <summary>
		/// Gets the property that includes a company.
		/// </summary>
		/// <value>
		/// The company.
		/// </value>
		public PropertyTag Company { get; private set; }

		/// <summary>
		/// Gets the property that includes a manager.
		/// </summary>
		/// <value>
		/// The manager.
		/// </value>
		public PropertyTag Manager { get; private set; }
	}
}
