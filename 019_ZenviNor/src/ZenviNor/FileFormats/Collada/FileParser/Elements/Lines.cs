/*
 * Represents a lines_type element for XmlSerializer: input entries, one p child of primitive
 * indices, extra entries, and name, count and material attributes. CreateSerializer wraps the
 * instance in a BindMaterialElement.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	[Serializable]
	[XmlType(TypeName = "lines_type")]
	public class Lines : ColladaElement
	{
		private InputLocalOffset[] input;

		private Primitives primitives;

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
		/// Only a single p child is mapped here, unlike Linestrips, where each strip has its own
		/// entry in a p array.
		/// </summary>
		[XmlElement(ElementName = "p")]
		public Primitives Primitives
		{
			get
			{
				Primitives result = primitives;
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
		/// Unsigned, so a negative or non-numeric count fails deserialization. Nothing here checks
		/// it against the indices held in Primitives.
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
		/// Each primitive type in this group returns a different ElementHolder built around itself.
		/// This one uses BindMaterialElement.
		/// </summary>
		internal override ElementHolder CreateSerializer()
		{
			return new BindMaterialElement(this);
		}
	}
}
