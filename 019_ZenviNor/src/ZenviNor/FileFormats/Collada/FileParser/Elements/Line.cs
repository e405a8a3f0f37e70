/*
 * Represents a line_type element: origin and direction children kept as unparsed text, plus extra
 * children. CreateSerializer hands this instance to a ResultSymbolFactory as its ElementHolder.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	[Serializable]
	[XmlType(TypeName = "line_type")]
	public class Line : ColladaElement
	{
		private string origin;

		private string direction;

		private Extra[] extra;

		[XmlElement(ElementName = "origin")]
		public string Origin
		{
			get
			{
				string result = origin;
				return result;
			}
			set
			{
				origin = value;
			}
		}

		[XmlElement(ElementName = "direction")]
		public string Direction
		{
			get
			{
				string result = direction;
				return result;
			}
			set
			{
				direction = value;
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

		/// <summary>
		/// Overrides the base factory so that this element is wrapped by ResultSymbolFactory, which
		/// receives the instance itself as its only argument.
		/// </summary>
		internal override ElementHolder CreateSerializer()
		{
			return new ResultSymbolFactory(this);
		}
	}
}
