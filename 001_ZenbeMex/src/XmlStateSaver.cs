/*
 * Writes the context's current state to a file as indented UTF-8 XML, using a looked-up default
 * path when none is given and resolving relative paths first.
 */
using System.IO;
using System.Linq;
using System.Xml;

internal sealed class XmlStateSaver : ContextHolderBase
{
	public XmlStateSaver(ExportContext3 context) : base(context)
	{
	}
	internal void SaveToXml(string path)
	{
		path = ResolvePath(path);
		System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings(){Indent = true, Encoding = System.Text.Encoding.UTF8};
		using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(path, settings))
		{
			// The serializer is built from the template's runtime type, so the state object must
			// serialize as that type.
			System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(this.GetContext().GetStateTemplate().GetType());
			serializer.Serialize(writer, (object)this.GetContext().GetState());
			ContextHolderBase.LogMessage(path);
		}
	}
	private static string ResolvePath(string path)
	{
		// A null or empty path falls back to a looked-up default.
		if (string.IsNullOrEmpty(path))
		{
			path = StringTable2.Lookup(-2076900880);
		}
		if (!System.IO.Path.IsPathRooted(path))
		{
			path = FileLocator.ResolveRelativePath(path);
		}
		return path;
	}
}
