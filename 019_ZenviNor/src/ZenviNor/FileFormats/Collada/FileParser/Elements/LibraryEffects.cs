/*
 * Represents a library_effects_type element for XmlSerializer: an optional asset, the effect
 * entries, extra entries, and id and name attributes. All are plain get/set properties over
 * backing fields, with no validation.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	[Serializable]
	[XmlType(TypeName = "library_effects_type")]
	public class LibraryEffects : ColladaElement
	{
		private Asset asset;

		private Effect[] effect;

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
		/// Each effect appears as a repeated sibling element directly under the library, not inside
		/// a wrapper. A null array writes none.
		/// </summary>
		[XmlElement(ElementName = "effect")]
		public Effect[] Effect
		{
			get
			{
				Effect[] result = effect;
				return result;
			}
			set
			{
				effect = value;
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
