namespace GalnoRas.Metadata.Tagging
{
	/// <summary>
	/// Represents tag category contains tags for time types.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class TimeTagCategory : global::GalnoRas.Metadata.Tagging.TagCategory
	{
		/// <summary>
		/// Gets tagging for time of intellectual content creation.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag IntellectualContentCreated
		{
			// Assigned once in the constructor and never null afterwards. The same holds for every
			// tag property in this class.
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for time of creation.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag Created
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for time of last modification.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag Modified
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for time of publishing.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag Published
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for time of printing.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag Printed
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for time of expiration.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag Expired
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for time of editing.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag TotalEditingTime
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for duration time.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag Duration
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for time zone city.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag ZoneCity
		{
			get;
			private set;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="TimeTagCategory"/> class.
		/// </summary>
		internal TimeTagCategory()
		{
			// Each tag is created with this category as its owner. The setters are private and the
			// constructor is internal, so the set of time tags is fixed once the library builds
			// the category.
			this.IntellectualContentCreated = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.TimeIntellectualContentCreated, this);
			this.Created = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.TimeCreated, this);
			this.Modified = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.TimeModified, this);
			this.Published = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.TimePublished, this);
			this.Printed = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.TimePrinted, this);
			this.Expired = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.TimeExpired, this);
			this.TotalEditingTime = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.TimeTotalEditingTime, this);
			this.Duration = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.TimeDuration, this);
			// Each property is paired with its own DocumentPropertyNames constant. A new time tag
			// needs a property, a matching constant and a line here.
			this.ZoneCity = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.TimeZoneCity, this);
		}
	}
}
