/*
 * Represents a library_visual_scenes_type element for XmlSerializer: an optional asset, the
 * visual_scene entries, extra entries, and id and name attributes. Each is kept in a backing field
 * without validation.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	[Serializable]
	[XmlType(TypeName = "library_visual_scenes_type")]
	public class LibraryVisualScenes : ColladaElement
	{
		private Asset asset;

		private VisualScene[] visualScene;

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
		/// The element name uses an underscore, visual_scene, while the property does not. Each
		/// entry is a direct repeated child, and a null array writes none.
		/// </summary>
		[XmlElement(ElementName = "visual_scene")]
		public VisualScene[] VisualScene
		{
			get
			{
				VisualScene[] result = visualScene;
				return result;
			}
			set
			{
				visualScene = value;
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
