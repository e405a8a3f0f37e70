/*
 * Represents a material_type element for XmlSerializer: an optional asset, one instance_effect
 * child, extra entries, and id and name attributes. All are plain get/set properties over backing
 * fields.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	[Serializable]
	[XmlType(TypeName = "material_type")]
	public class Material : ColladaElement
	{
		private Asset asset;

		private InstanceEffect instanceEffect;

		private Extra[] extra;

		private string id;

		private string name;

		[XmlElement(ElementName = "asset")]
		public Asset Asset
		{
			get
			{
				Asset result = asset;
				return result;
			}
			set
			{
				asset = value;
			}
		}

		/// <summary>
		/// Mapped as a single object, so a material holds at most one instance_effect reference.
		/// The property stays null when the element is absent.
		/// </summary>
		[XmlElement(ElementName = "instance_effect")]
		public InstanceEffect InstanceEffect
		{
			get
			{
				InstanceEffect result = instanceEffect;
				return result;
			}
			set
			{
				instanceEffect = value;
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
	}
}
