/*
 * Holds an int_array_type element for XmlSerializer: the integer list as raw text, plus id, name,
 * count and inclusive-bound attributes. Nothing here parses the numbers.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	[XmlType(TypeName = "int_array_type")]
	[System.Serializable]
	public class IntArray : ColladaElement, ICountedText
	{
		private string id;

		private string name;

		private ulong count;

		private string minInclusive;

		private string maxInclusive;

		private string text;

		/// <summary>
		/// Both bounds start from resource-string lookups rather than literals. XmlSerializer does
		/// not apply DefaultValue when reading, so these values are what a document without the
		/// attributes leaves in place.
		/// </summary>
		public IntArray()
		{
			minInclusive = ResourceStrings2.GetString(-923276860);
			maxInclusive = ResourceStrings2.GetString(-923276846);
		}

		[XmlAttribute(AttributeName = "id", DataType = "ID")]
		public string Id
		{
			get
			{
				string result = id;
				return result;
			}
			set
			{
				id = value;
			}
		}

		[XmlAttribute(AttributeName = "name", DataType = "token")]
		public string Name
		{
			get
			{
				string result = name;
				return result;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Parsed as an unsigned integer, so a negative or non-numeric count makes deserialization
		/// fail. Nothing here checks it against the number of values in Text.
		/// </summary>
		[XmlAttribute("count")]
		public ulong Count
		{
			get
			{
				ulong result = count;
				return result;
			}
			set
			{
				count = value;
			}
		}

		/// <summary>
		/// When writing, XmlSerializer omits this attribute whenever its value equals the
		/// DefaultValue string. The bound stays a string, so that comparison is textual.
		/// </summary>
		[XmlAttribute(AttributeName = "minInclusive", DataType = "integer")]
		[DefaultValue("-2147483648")]
		public string MinInclusive
		{
			get
			{
				string result = minInclusive;
				return result;
			}
			set
			{
				minInclusive = value;
			}
		}

		[XmlAttribute(AttributeName = "maxInclusive", DataType = "integer")]
		[DefaultValue("2147483647")]
		public string MaxInclusive
		{
			get
			{
				string result = maxInclusive;
				return result;
			}
			set
			{
				maxInclusive = value;
			}
		}

		/// <summary>
		/// XmlText gathers the element's character content, the whitespace-separated integers, into
		/// one string.
		/// </summary>
		[XmlText]
		public string Text
		{
			get
			{
				string result = text;
				return result;
			}
			set
			{
				text = value;
			}
		}
	}
}
