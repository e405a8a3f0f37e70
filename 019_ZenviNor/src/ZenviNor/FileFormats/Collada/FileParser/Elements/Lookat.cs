/*
 * Represents a lookat_type element: an optional sid attribute and the element's character content
 * kept as one raw string. Nothing here parses the numbers or checks how many there are.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	[Serializable]
	[XmlType(TypeName = "lookat_type")]
	public class Lookat : ColladaElement
	{
		private string sid;

		private string text;

		[XmlAttribute(AttributeName = "sid", DataType = "NCName")]
		public string Sid
		{
			get
			{
				string result = sid;
				return result;
			}
			set
			{
				sid = value;
			}
		}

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
