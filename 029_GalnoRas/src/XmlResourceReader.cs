/*
 * Reads a mapping document into a dictionary keyed by each Mapping element's namingsystemname
 * attribute, with the text inside its PseudonymizedName descendant as the value, and then serves
 * lookups from it.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

internal sealed class XmlResourceReader
{
	#region Fields (1)

	private readonly Dictionary<string, string> dictionary;

	#endregion Fields

	#region Constructors (2)

	public XmlResourceReader(Stream source) : this()
	{
		using (XmlReader reader = XmlReader.Create(source))
		{
			while (reader.Read())
			{
				if ((reader.NodeType == XmlNodeType.Element) && (reader.LocalName == "Mapping"))
				{
					reader.MoveToAttribute("namingsystemname");
					string key = reader.Value;

					reader.MoveToContent();
					reader.ReadToDescendant("PseudonymizedName");
					reader.Read();
					string value = reader.Value;

					// Dictionary.Add throws ArgumentException when two Mapping elements share a
					// key, which ends construction.
					dictionary.Add(key, value);
				}
			}
			reader.Close();
		}
	}

	private XmlResourceReader()
	{
		dictionary = new Dictionary<string, string>();
	}

	#endregion Constructors

	#region Methods (1)

	/// <summary>
	/// Throws ProcessingException for an unknown key rather than returning null.
	/// </summary>
	internal string GetEntry(string key)
	{
		if (!dictionary.ContainsKey(key))
		{
			throw new ProcessingException(string.Format("Pseudonymizer can't find corresponding pseudo class name for the class name \"{0}\"", key));
		}

		return dictionary[key];
	}

	#endregion Methods
}
