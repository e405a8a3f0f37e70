/*
 * Represents a matrix_type element as a sid attribute plus its character content in one unparsed
 * string. Nothing here splits the text into values or checks their count.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	[Serializable]
	[XmlType(TypeName = "matrix_type")]
	public class Matrix : ColladaElement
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
