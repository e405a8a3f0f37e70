/*
 * Wraps an XmlElement and records one attribute's value as its node name. The name stays null when
 * the element or attribute is absent.
 */
using System.Xml;
internal sealed class XmlNamedNode : ChildElementNode
{
	internal string GetNodeName()
	{
		return this.nodeName;
	}

	private void SetNodeName(string name)
	{
		this.nodeName = name;
	}

	internal XmlNamedNode(XmlElement element) : base(element)
	{
		if (element != null)
		{
			if (element.Attributes[this.attributeName] != null)
			{
				this.SetNodeName(element.Attributes[this.attributeName].Value);
			}
		}
	}

	internal override void Apply(ObjectVisitor visitor)
	{
		if (visitor != null)
		{
			visitor.Visit(this);
		}
	}

	private string nodeName;

	/// <summary>
	/// Instance field initializers run before the base constructor, so this name is set when the
	/// constructor body reads it.
	/// </summary>
	private readonly string attributeName = ResourceStrings2.GetString(-923393802);
}
