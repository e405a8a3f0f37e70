namespace GalnoRas.Assembly.Data
{
	/// <summary>
	/// Represents options for a XML data source.
	/// </summary>
	public class XmlDataLoadOptions
	{
		bool alwaysGenerateRootObject;

		/// <summary>
		/// The root-object flag is the only option carried to the reader.
		/// </summary>
		internal BoolFlag ToReaderOptions()
		{
			return new BoolFlag(alwaysGenerateRootObject);
		}

		/// <summary>
		/// Indicates whether to generate a root object if XML data does not have a root element.
		/// </summary>
		public bool AlwaysGenerateRootObject
		{
			get { return alwaysGenerateRootObject; }
			set { alwaysGenerateRootObject = value; }
		}
	}
}
