namespace GalnoRas.Metadata.Tagging
{
	/// <summary>
	/// Represents tag category contains tags for tools (equipment and software) types.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class ToolTagCategory : global::GalnoRas.Metadata.Tagging.TagCategory
	{
		/// <summary>
		/// Gets tagging for software.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag Software
		{
			// Assigned once in the constructor and never null afterwards. The same holds for every
			// tag property in this class.
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for hardware.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag Hardware
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for software version.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag SoftwareVersion
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for hardware version.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag HardwareVersion
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for software manufacturer.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag SoftwareManufacturer
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for hardware manufacturer.
		/// </summary>
		public global::GalnoRas.Metadata.Tagging.PropertyTag HardwareManufacturer
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets tagging for model ID.
		/// </summary>
		/// <remarks>
		/// Unique information that identifies particular item of hardware equipment like camera, scanner, etc.
		/// </remarks>
		public global::GalnoRas.Metadata.Tagging.PropertyTag ModelId
		{
			get;
			private set;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="ToolTagCategory"/> class.
		/// </summary>
		internal ToolTagCategory()
		{
			// Every tool tag is created with this category as its owner. Callers cannot build or
			// change the set, because the constructor is internal and the setters are private.
			this.Software = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.ToolSoftware, this);
			this.Hardware = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.ToolHardware, this);
			this.SoftwareVersion = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.ToolSoftwareVersion, this);
			this.HardwareVersion = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.ToolHardwareVersion, this);
			this.SoftwareManufacturer = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.ToolSoftwareManufacturer, this);
			this.HardwareManufacturer = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.ToolHardwareManufacturer, this);
			// Each tag keeps its own DocumentPropertyNames constant. A new tool tag needs a
			// property, a constant and a line here.
			this.ModelId = new global::GalnoRas.Metadata.Tagging.PropertyTag(DocumentPropertyNames.ToolModelID, this);
		}
	}
}
