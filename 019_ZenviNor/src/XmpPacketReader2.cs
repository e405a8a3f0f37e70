/*
 * Reads one named pseudo-attribute from an XML processing instruction. The instruction data is
 * placed between two resource strings and read back through the owning document, and the attribute
 * is looked up only if that yields an element. The string overload parses with external resolution
 * disabled and reports load errors as XmpException.
 */
using System;
using System.IO;
using System.Xml;
using ZenviNor.CadExceptions;

internal sealed class XmpPacketReader2 : IInstructionParser
{
	public bool TryParseInstruction(XmlProcessingInstruction instruction, string attributeName, out string value)
	{
		if (instruction == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923407708));
		}
		if (instruction.OwnerDocument == null)
		{
			throw new ArgumentException(ResourceStrings2.GetString(-923407703));
		}
		if (string.IsNullOrEmpty(attributeName))
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923407731));
		}
		value = null;
		try
		{
			XmlReader reader = XmlReader.Create(new StringReader(ResourceStrings2.GetString(-923407726) + instruction.Data + ResourceStrings2.GetString(-923407769)));
			if (instruction.OwnerDocument.ReadNode(reader) is XmlElement xmlElement)
			{
				// GetAttribute gives an empty string for a missing attribute, so the boolean
				// result, not value, tells absence apart from an empty value.
				value = xmlElement.GetAttribute(attributeName);
				return xmlElement.HasAttribute(attributeName);
			}
			return false;
		}
		catch (XmlException)
		{
			return false;
		}
	}

	public bool TryParseInstruction(string instructionText, string attributeName, out string value)
	{
		if (string.IsNullOrEmpty(instructionText))
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923407762));
		}
		if (string.IsNullOrEmpty(attributeName))
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923407757));
		}
		string xmlString = string.Format(ResourceStrings2.GetString(-923407752), instructionText);
		XmlDocument xmlDocument = new XmlDocument();
		xmlDocument.XmlResolver = null;
		try
		{
			xmlDocument.LoadXml(xmlString);
		}
		catch (XmlException innerException)
		{
			throw new XmpException(ResourceStrings2.GetString(-923407813), innerException);
		}
		// If the first child is not a processing instruction, the cast yields null and the first
		// overload throws ArgumentNullException.
		return TryParseInstruction(xmlDocument.FirstChild as XmlProcessingInstruction, attributeName, out value);
	}

	public bool IsMatch(XmlProcessingInstruction instruction, string attributeName)
	{
		return TryParseInstruction(instruction, attributeName, out _);
	}
}
