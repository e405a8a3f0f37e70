/*
 * Adapts System.Xml nodes to the NodeBase2 tree, with WrapNode choosing a wrapper subclass by node
 * type. Children and attributes are wrapped lazily on first access and cached. The caches are
 * snapshots, so changes made to the XmlNode directly are not seen until AppendChild clears them.
 * GetParent wraps anew on each call, so it returns a new wrapper instance each time.
 */
using System;
using System.Collections.Generic;
using System.Xml;

internal class XmlNodeWrapper : NodeBase2
{
  private readonly XmlNode node;
  private List<NodeBase2> children;
  private List<NodeBase2> attributes;

  public XmlNodeWrapper(XmlNode node) => this.node = node;

  public object GetWrappedNode() => (object) this.node;

  public XmlNodeType GetNodeType() => this.node.NodeType;

  public virtual string GetLocalName() => this.node.LocalName;

  /// <summary>
  /// Each child is wrapped by WrapNode, so element children come back as XmlElementNode and so on;
  /// a node with no children caches CollectionHelpers.EmptyList.
  /// </summary>
  public List<NodeBase2> Children
  {
    get
    {
      if (this.children == null)
      {
        if (!this.node.HasChildNodes)
        {
          this.children = CollectionHelpers.EmptyList;
        }
        else
        {
          this.children = new List<NodeBase2>(this.node.ChildNodes.Count);
          foreach (XmlNode childNode in (XmlNodeList) this.node.ChildNodes)
            this.children.Add(XmlNodeWrapper.WrapNode(childNode));
        }
      }
      return this.children;
    }
  }

  /// <summary>
  /// Children tests node.HasChildNodes directly, so overriding this method does not change what
  /// Children returns.
  /// </summary>
  protected virtual bool HasChildren() => this.node.HasChildNodes;

  internal static NodeBase2 WrapNode(XmlNode xmlNode)
  {
    switch (xmlNode.NodeType)
    {
      case XmlNodeType.Element:
        return (NodeBase2) new XmlElementNode((XmlElement) xmlNode);
      case XmlNodeType.XmlDeclaration:
        return (NodeBase2) new XmlDeclarationNode((XmlDeclaration) xmlNode);
      case XmlNodeType.DocumentType:
        return (NodeBase2) new XmlDocumentTypeNode((XmlDocumentType) xmlNode);
      default:
        return (NodeBase2) new XmlNodeWrapper(xmlNode);
    }
  }

  /// <summary>
  /// Attributes go through WrapNode too; their node type is Attribute, which the switch does not
  /// list, so they get a plain XmlNodeWrapper.
  /// </summary>
  public List<NodeBase2> Attributes
  {
    get
    {
      if (this.attributes == null)
      {
        if (!this.HasAnyAttributes())
        {
          this.attributes = CollectionHelpers.EmptyList;
        }
        else
        {
          this.attributes = new List<NodeBase2>(this.node.Attributes.Count);
          foreach (XmlAttribute attribute in (XmlNamedNodeMap) this.node.Attributes)
            this.attributes.Add(XmlNodeWrapper.WrapNode((XmlNode) attribute));
        }
      }
      return this.attributes;
    }
  }

  private bool HasAnyAttributes()
  {
    // Elements answer through HasAttributes. For other nodes, System.Xml returns null for
    // Attributes on non-elements, so the null test comes before Count.
    XmlElement element = this.node as XmlElement;
    if (element != null)
      return element.HasAttributes;
    return this.node.Attributes != null && this.node.Attributes.Count > 0;
  }

  public NodeBase2 GetParent()
  {
    // System.Xml gives an XmlAttribute a null ParentNode, so its owning element is used instead; a
    // node with neither yields null.
    XmlNode parentNode = this.node is XmlAttribute xmlAttribute ? xmlAttribute.OwnerElement : this.node.ParentNode;
    return parentNode == null ? (NodeBase2) null : XmlNodeWrapper.WrapNode(parentNode);
  }

  public string GetValue() => this.node.Value;

  public void SetValue(string value) => this.node.Value = value;

  public NodeBase2 AppendChild(NodeBase2 child)
  {
    // The child must be an XmlNodeWrapper or this cast throws InvalidCastException, and
    // XmlNode.AppendChild itself throws if the child belongs to another document.
    XmlNodeWrapper wrapper = (XmlNodeWrapper) child;
    this.node.AppendChild(wrapper.node);
    // Both caches are dropped so the next read of Children or Attributes rewraps from the updated
    // node.
    this.children = (List<NodeBase2>) null;
    this.attributes = (List<NodeBase2>) null;
    return child;
  }

  public string GetNamespaceUri() => this.node.NamespaceURI;
}
