/*
 * Builds an XML data source from a path or a stream, optionally paired with a schema of the same
 * kind. Every constructor rejects null for required arguments, converts the optional load options
 * to a BoolFlag, and creates one DataSetLoader. GetContent returns that loader unchanged on every
 * call.
 */
using System;
using System.IO;

namespace GalnoRas.Assembly.Data
{
	/// <summary>
	/// Represents a data source built on an XML document.
	/// </summary>
	public class XmlDataSource : IContentProvider2
	{
		readonly DataSetLoader listView;

		[MarkerAttribute2(true)]
		public XmlDataSource(string xmlPath, XmlDataLoadOptions options)
		{
			if (xmlPath == null)
				throw new ArgumentNullException("xmlPath");
			listView = new DataSetLoader(xmlPath, GetXmlLoadSettings(options));
		}

		[MarkerAttribute2(true)]
		public XmlDataSource(Stream xmlStream, XmlDataLoadOptions options)
		{
			if (xmlStream == null)
				throw new ArgumentNullException("xmlStream");
			StreamSource4 streamContainer = new StreamSource4(xmlStream);
			listView = new DataSetLoader(streamContainer.GetUnderlyingStream(), GetXmlLoadSettings(options));
		}

		[MarkerAttribute2(true)]
		public XmlDataSource(string xmlPath, string xmlSchemaPath, XmlDataLoadOptions options)
		{
			if (xmlPath == null)
				throw new ArgumentNullException("xmlPath");
			if (xmlSchemaPath == null)
				throw new ArgumentNullException("xmlSchemaPath");
			// The schema overloads hand the schema to the loader along with the XML; this class
			// does no reading itself.
			listView = new DataSetLoader(xmlPath, xmlSchemaPath, GetXmlLoadSettings(options));
		}

		[MarkerAttribute2(true)]
		public XmlDataSource(Stream xmlStream, Stream xmlSchemaStream, XmlDataLoadOptions options)
		{
			if (xmlStream == null)
				throw new ArgumentNullException("xmlStream");
			if (xmlSchemaStream == null)
				throw new ArgumentNullException("xmlSchemaStream");
			StreamSource4 xmlStreamContainer = new StreamSource4(xmlStream);
			StreamSource4 xmlSchemaStreamContainer = new StreamSource4(xmlSchemaStream);
			// Both streams go to the loader through their StreamSource4 wrappers and are not
			// closed here.
			listView = new DataSetLoader(
				xmlStreamContainer.GetUnderlyingStream(), xmlSchemaStreamContainer.GetUnderlyingStream(), GetXmlLoadSettings(options));
		}

		static BoolFlag GetXmlLoadSettings(XmlDataLoadOptions options)
		{
			// With null options the loader receives null settings rather than a BoolFlag holding
			// false.
			return (options != null ? options.ToReaderOptions() : null);
		}

		DataSourceHandle IContentProvider2.GetContent()
		{
			return listView;
		}
	}
}
