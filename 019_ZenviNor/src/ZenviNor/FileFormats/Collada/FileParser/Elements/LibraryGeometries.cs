/*
 * Represents a library_geometries_type element for XmlSerializer: an optional asset, the geometry
 * entries, extra entries, and id and name attributes. Each is stored unchanged in its backing
 * field.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	[Serializable]
	[XmlType(TypeName = "library_geometries_type")]
	public class LibraryGeometries : ColladaElement
	{
		private Asset asset;

		private Geometry[] geometry;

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
		/// The array maps to repeated geometry children with no enclosing wrapper element. Order in
		/// the array follows document order when reading.
		/// </summary>
		[XmlElement(ElementName = "geometry")]
		public Geometry[] Geometry
		{
			get
			{
				Geometry[] result = geometry;
				return result;
			}
			set
			{
				geometry = value;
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
