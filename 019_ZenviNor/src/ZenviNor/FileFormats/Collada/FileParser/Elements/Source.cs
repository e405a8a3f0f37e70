/*
 * Models a data source: one typed array chosen from seven element names, optional common and
 * profile techniques, and id and name attributes. A separate values array is read and set only
 * through GetValues and SetValues and takes no part in XML reading or writing.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements;

[Serializable]
[XmlType("source_type")]
public class Source : ColladaElement
{
	private Asset asset;

	private object item;

	private TechniqueCommon techniqueCommon;

	private Technique[] technique;

	private string id;

	private string name;

	/// <summary>
	/// This is a private field with no public property, so XmlSerializer neither fills nor writes
	/// it.
	/// </summary>
	private string[] values;

	[XmlElement("asset")]
	public Asset Asset
	{
		get
		{
			return asset;
		}
		set
		{
			asset = value;
		}
	}

	/// <summary>
	/// The element name decides which array class Item holds, so readers must type-test it; null
	/// means no array child was present.
	/// </summary>
	[XmlElement("IDREF_array", typeof(IdRefArray))]
	[XmlElement("Name_array", typeof(NameArray))]
	[XmlElement("SIDREF_array", typeof(SidRefArray))]
	[XmlElement("bool_array", typeof(BoolArray))]
	[XmlElement("float_array", typeof(FloatArray))]
	[XmlElement("int_array", typeof(IntArray))]
	[XmlElement("token_array", typeof(TokenArray))]
	public object Item
	{
		get
		{
			return item;
		}
		set
		{
			item = value;
		}
	}

	[XmlElement("technique_common")]
	public TechniqueCommon TechniqueCommon
	{
		get
		{
			return techniqueCommon;
		}
		set
		{
			techniqueCommon = value;
		}
	}

	[XmlElement("technique")]
	public Technique[] Technique
	{
		get
		{
			return technique;
		}
		set
		{
			technique = value;
		}
	}

	[XmlAttribute(DataType = "ID", AttributeName = "id")]
	public string Id
	{
		get
		{
			return id;
		}
		set
		{
			id = value;
		}
	}

	[XmlAttribute(DataType = "token", AttributeName = "name")]
	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	/// <summary>
	/// Returns the stored reference itself, so later calls see changes made to the returned array.
	/// </summary>
	internal string[] GetValues()
	{
		return values;
	}

	internal void SetValues(string[] newValues)
	{
		values = newValues;
	}
}
