/*
 * Represents a linestrips_type element for XmlSerializer: input entries, one p child per strip,
 * extra entries, and name, count and material attributes. CreateSerializer wraps the instance in a
 * MaterialBinding2 as its ElementHolder.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	[Serializable]
	[XmlType(TypeName = "linestrips_type")]
	public class Linestrips : ColladaElement
	{
		private InputLocalOffset[] input;

		private Primitives[] primitives;

		private Extra[] extra;

		private string name;

		private ulong count;

		private string material;

		[XmlElement(ElementName = "input")]
		public InputLocalOffset[] Input
		{
			get
			{
				InputLocalOffset[] result = input;
				return result;
			}
			set
			{
				input = value;
			}
		}

		/// <summary>
		/// An array because a linestrips element repeats p, one per strip. Each p is a direct child
		/// with no wrapper, read in document order.
		/// </summary>
		[XmlElement(ElementName = "p")]
		public Primitives[] Primitives
		{
			get
			{
				Primitives[] result = primitives;
				return result;
			}
			set
			{
				primitives = value;
			}
		}

		[XmlElement(ElementName = "extra")]
		public Extra[] Extra
		{
			get
			{
				Extra[] result = extra;
				return result;
			}
			set
			{
				extra = value;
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
		/// Parsed as unsigned, so a negative or non-numeric value makes deserialization fail.
		/// Nothing here compares it with the length of Primitives.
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

		[XmlAttribute(AttributeName = "material", DataType = "NCName")]
		public string Material
		{
			get
			{
				string result = material;
				return result;
			}
			set
			{
				material = value;
			}
		}

		/// <summary>
		/// Wraps this instance in MaterialBinding2 rather than the BindMaterialElement that Lines
		/// uses.
		/// </summary>
		internal override ElementHolder CreateSerializer()
		{
			return new MaterialBinding2(this);
		}
	}
}
