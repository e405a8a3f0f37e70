/*
 * Represents a library_cameras_type element for XmlSerializer: an optional asset child, the camera
 * and extra entries as arrays, and id and name attributes. Each is kept in a plain backing field
 * with no checks.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	[Serializable]
	[XmlType(TypeName = "library_cameras_type")]
	public class LibraryCameras : ColladaElement
	{
		private Asset asset;

		private Camera[] camera;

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
		/// XmlElement on an array makes each camera a direct repeated child with no wrapper
		/// element. A null array writes no camera elements.
		/// </summary>
		[XmlElement(ElementName = "camera")]
		public Camera[] Camera
		{
			get
			{
				Camera[] result = camera;
				return result;
			}
			set
			{
				camera = value;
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
