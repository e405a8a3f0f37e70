/*
 * Represents a library_materials_type element for XmlSerializer: an optional asset, the material
 * entries, extra entries, and id and name attributes. All are plain properties with no checks.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	[Serializable]
	[XmlType(TypeName = "library_materials_type")]
	public class LibraryMaterials : ColladaElement
	{
		private Asset asset;

		private Material[] material;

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
		/// Each Material becomes a direct repeated material child of the library, with no wrapper
		/// element. A null array writes no material elements.
		/// </summary>
		[XmlElement(ElementName = "material")]
		public Material[] Material
		{
			get
			{
				Material[] result = material;
				return result;
			}
			set
			{
				material = value;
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
