/*
 * Forwards XML reader events to a GarmenixNodeReader. BeginLoad clears the current node, and
 * ReadElement, ReadValue and ReadAttributes feed the reader. EndLoad then takes the reader's
 * result as the current node.
 */
using System.Xml;

internal sealed class XmlNodeBuilder : IByteWriter, IXmlLoader
{
	private GarmenixNodeReader nodeReader;

	private Aspose.Rendering.GarmenixNode currentNode;

	public XmlNodeBuilder(GarmenixNodeReader nodeReader)
	{
		this.nodeReader = nodeReader;
	}

	public Aspose.Rendering.GarmenixNode GetCurrentNode()
	{
		return currentNode;
	}

	public void BeginLoad()
	{
		currentNode = null;
	}

	public void EndLoad()
	{
		currentNode = nodeReader.GetResult();
	}

	public void ReadElement(XmlTextReader reader)
	{
		string name = reader.Name;
		NodeSerializerBase serializer = nodeReader.cwka(name);
		ItemRegistry2 attributes = ReadAttributeList(reader);
		// cxdx takes the serializer that cwka found for this name, or is called without one when
		// none is found.
		if (serializer != null)
		{
			nodeReader.cxdx(name, attributes, serializer);
		}
		else
		{
			nodeReader.cxdx(name, attributes);
		}
	}

	public void ReadAttributes(XmlTextReader reader)
	{
		nodeReader.PopFrame();
	}

	public void ReadValue(string value)
	{
		nodeReader.AppendText(value);
	}

	public void Write(int offset, byte[] data)
	{
		nodeReader.cwjy().bszm(offset, data);
	}

	private ItemRegistry2 ReadAttributeList(XmlTextReader reader)
	{
		ItemRegistry2 result = new ItemRegistry2();
		while (reader.MoveToNextAttribute())
		{
			NamePair pair = new NamePair(reader.LocalName, reader.Value);
			result.Register(pair);
		}
		// Returns the reader to the element after walking its attributes, leaving the caller
		// positioned on the element.
		reader.MoveToElement();
		return result;
	}
}
