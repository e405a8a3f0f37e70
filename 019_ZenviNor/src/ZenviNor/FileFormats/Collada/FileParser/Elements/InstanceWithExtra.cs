/*
 * Maps an XML Schema instance_with_extra_type element onto a class that XmlSerializer fills and
 * writes. The url, sid and name attributes and any extra children become plain properties over
 * backing fields. The XmlInclude list lets a property typed as this base class hold the derived
 * instance classes.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
	/// <summary>
	/// XmlInclude registers each listed subclass with XmlSerializer. A subclass object stored under
	/// this base type is then written with an xsi:type naming it and read back as that subclass.
	/// </summary>
	[Serializable]
	[XmlType(TypeName = "instance_with_extra_type")]
	[XmlInclude(typeof(InstanceCamera))]
	[XmlInclude(typeof(InstanceJoint))]
	[XmlInclude(typeof(InstancePhysicsMaterial))]
	[XmlInclude(typeof(InstanceNode))]
	[XmlInclude(typeof(InstanceLight))]
	[XmlInclude(typeof(InstanceImage))]
	[XmlInclude(typeof(InstanceVisualScene))]
	public class InstanceWithExtra : ColladaElement
	{
		private Extra[] extra;

		private string url;

		private string sid;

		private string name;

		[XmlElement(ElementName = "extra")]
		public Extra[] Extra
		{
			get
			{
				Extra[] array = extra;
				return array;
			}
			set
			{
				extra = value;
			}
		}

		[XmlAttribute(AttributeName = "url", DataType = "anyURI")]
		public string Url
		{
			get
			{
				string result = url;
				return result;
			}
			set
			{
				url = value;
			}
		}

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
