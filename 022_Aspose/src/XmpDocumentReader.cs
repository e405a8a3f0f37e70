using Aspose.PSD.CoreExceptions;
using Aspose.PSD.Xmp;
using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Builds XMP packages from an XML document. The injected IRdfReader first yields a root that
/// collects prefix-to-namespace registrations for the whole run. Each rdf:Description under the
/// single rdf:RDF element gives one package per namespace among its prefixed attributes and child
/// elements, and packages sharing a namespace URI across descriptions are merged into the first.
/// Values are read recursively: plain text becomes a value, RDF containers become arrays, and
/// attribute-only or unregistered nodes become complex types.
/// </summary>
internal sealed class XmpDocumentReader : ServiceHolder, IXmpPackageReader
{
  private readonly IRdfReader rdfReader;

  public XmpDocumentReader(IRdfReader factory)
  {
    if (factory == null)
      throw new ArgumentNullException(nameof (factory));
    this.rdfReader = factory;
  }

  public XmpPackageBaseCollection ReadPackages(XmlDocument xmlData)
  {
    if (xmlData == null)
      throw new ArgumentNullException(nameof (xmlData));
    XmpRdfRoot root = this.rdfReader.ReadRoot(xmlData);
    XmpPackageBaseCollection packageBaseCollection = new XmpPackageBaseCollection();
    XmlNodeList elementsByTagName = xmlData.GetElementsByTagName("rdf:RDF");
    // Exactly one rdf:RDF element is accepted, searched anywhere in the document; none or several
    // throw XmpException.
    if (elementsByTagName.Count == 0)
      throw new XmpException(string.Format("Document does not contain {0} element.", "rdf:RDF"));
    if (elementsByTagName.Count > 1)
      throw new XmpException(string.Format("Document contains more than 1 instance of {0} element.", "rdf:RDF"));
    List<XmlNode> xmlNodeList = new List<XmlNode>();
    foreach (XmlNode childNode in elementsByTagName[0].ChildNodes)
    {
      // The match is case-insensitive on the qualified name; other children of rdf:RDF are
      // ignored.
      if (childNode.Name.Equals("rdf:Description", StringComparison.OrdinalIgnoreCase))
        xmlNodeList.Add(childNode);
    }
    if (xmlNodeList.Count > 0)
    {
      foreach (XmlNode description in xmlNodeList)
      {
        IEnumerable<XmpPackage> enumerable;
        try
        {
          enumerable = this.ReadDescription(root, description as XmlElement);
        }
        catch (XmpException)
        {
          // XmpException passes through unchanged; any other failure while reading a description
          // is wrapped in an XmpException with the original as inner exception.
          throw;
        }
        catch (Exception ex)
        {
          throw new XmpException("Error during load xmp metadata from file.", ex);
        }
        if (enumerable != null)
        {
          foreach (XmpPackage xmpPackage in enumerable)
          {
            // The first package seen for a namespace URI is kept and later ones are imported into
            // it.
            XmpPackage package = packageBaseCollection.GetPackage(xmpPackage.NamespaceUri);
            if (package == null)
              packageBaseCollection.Add(xmpPackage);
            else
              package.Import(xmpPackage);
          }
        }
      }
    }
    return packageBaseCollection;
  }

  private IEnumerable<XmpPackage> ReadDescription(XmpRdfRoot root, XmlElement description)
  {
    if (string.IsNullOrEmpty(description.NamespaceURI))
      throw new XmpException(string.Format("Error during parsing of XMP package. XML Element [{0}] does not have its own namespace. Element does not conform the RDF/XML rules.", description.InnerXml));
    // Keyed by namespace URI, so every property in one namespace lands in the same package.
    Dictionary<string, XmpPackage> packages = new Dictionary<string, XmpPackage>();
    foreach (XmlAttribute attribute in description.Attributes)
    {
      // Only prefixed attributes count as properties, skipping namespace declarations and
      // rdf-prefixed attributes.
      if (!string.IsNullOrEmpty(attribute.Prefix) && !attribute.Prefix.Equals("xmlns", StringComparison.OrdinalIgnoreCase) && !attribute.Prefix.Equals("rdf", StringComparison.OrdinalIgnoreCase))
        this.ReadProperty(attribute, packages, root);
    }
    foreach (XmlNode childNode in description.ChildNodes)
    {
      if (childNode.NodeType == XmlNodeType.Element)
      {
        XmlElement element = (XmlElement) childNode;
        this.ReadProperty(element, packages, root);
      }
    }
    List<XmpPackage> xmpPackageList = new List<XmpPackage>();
    foreach (KeyValuePair<string, XmpPackage> keyValuePair in packages)
      xmpPackageList.Add(keyValuePair.Value);
    return xmpPackageList;
  }

  private void ReadProperty(XmlNode node, Dictionary<string, XmpPackage> packages, XmpRdfRoot root)
  {
    // Namespace declaration nodes are not registered on the root; every other node records its
    // prefix mapping before its package is looked up.
    if (node.NamespaceURI != "http://www.w3.org/2000/xmlns/")
      root.RegisterNamespaceUri(node.Prefix, node.NamespaceURI);
    XmpPackage xmpPackage;
    if (!packages.ContainsKey(node.NamespaceURI))
    {
      string prefix = StringHelpers.StripPrefix(node.Prefix);
      xmpPackage = XmpPackageFactory.CreatePackage(prefix, node.NamespaceURI, false);
      packages.Add(node.NamespaceURI, xmpPackage);
    }
    else
      xmpPackage = packages[node.NamespaceURI];
    // An attribute with a value has a text child in the XML DOM, so it takes this branch as well
    // as elements with content.
    if (node.ChildNodes.Count > 0)
    {
      this.ReadPackageNode(xmpPackage, node, root);
    }
    else
    {
      if (node.Attributes.Count <= 0)
        return;
      Aspose.PSD.Xmp.Types.Complex.ComplexTypeBase complexType = null;
      foreach (XmlAttribute attribute in node.Attributes)
      {
        // Unprefixed attributes are skipped. The two resource type namespaces create their type
        // once and keep adding to it, while any other namespace starts a new ComplexTypeBase; each
        // attribute's prefix is also registered on the package.
        if (!string.IsNullOrEmpty(attribute.Prefix) && !string.IsNullOrEmpty(attribute.NamespaceURI))
        {
          switch (attribute.NamespaceURI)
          {
            case "http://ns.adobe.com/xap/1.0/sType/ResourceRef#":
              if (complexType == null)
              {
                complexType = new Aspose.PSD.Xmp.Types.Complex.ResourceRef.ResourceRef();
                break;
              }
              break;
            case "http://ns.adobe.com/xap/1.0/sType/ResourceEvent#":
              if (complexType == null)
              {
                complexType = new Aspose.PSD.Xmp.Types.Complex.ResourceEvent.ResourceEvent();
                break;
              }
              break;
            default:
              complexType = new Aspose.PSD.Xmp.Types.Complex.ComplexTypeBase(attribute.Prefix, attribute.NamespaceURI);
              break;
          }
          complexType.Add(attribute.Name, attribute.Value);
          xmpPackage.RegisterNamespace(attribute.Prefix, attribute.NamespaceURI);
        }
      }
      // The complex value is stored under the node's qualified name only if at least one attribute
      // qualified.
      if (complexType == null)
        return;
      xmpPackage[node.Name] = complexType;
    }
  }

  private void ReadPackageNode(XmpPackage package, XmlNode node, XmpRdfRoot root)
  {
    // Equal InnerXml and InnerText means no markup or escaped characters, so the text is stored
    // directly. Example: text a & b has InnerXml a &amp; b, so it goes to the loop and is added
    // through the Text case.
    if (!(node.InnerXml != node.InnerText))
    {
      package.AddValue(node.Name, node.InnerText);
    }
    else
    {
      foreach (XmlNode childNode in node.ChildNodes)
      {
        switch (childNode.NodeType)
        {
          case XmlNodeType.Element:
            XmpArray array = null;
            // An rdf:Alt, rdf:Bag or rdf:Seq child becomes an XmpArray stored under the parent
            // node's name and filled with its items; any other element child is read recursively
            // into the same package.
            if (this.IsArrayNode(childNode))
            {
              switch (childNode.Name)
              {
                case "rdf:Alt":
                  array = new XmpArray(XmpArrayType.ALTERNATIVE);
                  break;
                case "rdf:Bag":
                  array = new XmpArray(XmpArrayType.ORDERED);
                  break;
                case "rdf:Seq":
                  array = new XmpArray(XmpArrayType.UNORDERED);
                  break;
              }
            }
            if (array != null)
            {
              package[node.Name] = array;
              this.ReadArrayItems(array, childNode, root);
              break;
            }
            this.ReadPackageNode(package, childNode, root);
            break;
          case XmlNodeType.Text:
            // If the node's prefix gives no URI on the root, the parent node is read as a complex
            // value and the remaining children are skipped.
            string uri = root.GetNamespaceUri(node.Prefix);
            if (uri == null)
            {
              this.ReadComplexValue(package, node.ParentNode, root);
              return;
            }
            string name = node.Name;
            // When the node belongs to the package's own namespace, the name is rebuilt from the
            // package prefix and the local name.
            if (uri == package.NamespaceUri)
              name = string.Format("{0}:{1}", package.Prefix, node.LocalName);
            package.AddValue(name, childNode.Value);
            break;
        }
      }
    }
  }

  private bool IsArrayNode(XmlNode xmlNode)
  {
    if (xmlNode == null)
      throw new ArgumentNullException(nameof (xmlNode));
    return xmlNode.Name == "rdf:Alt" || xmlNode.Name == "rdf:Bag" || xmlNode.Name == "rdf:Seq";
  }

  /// <summary>
  /// rdf:li wrappers, matched case-insensitively, are unwrapped into the same array, text becomes a
  /// plain item, and any other element becomes a new package filled by ReadPackageNode and
  /// appended.
  /// </summary>
  private void ReadArrayItems(XmpArray array, XmlNode node, XmpRdfRoot root)
  {
    foreach (XmlNode childNode in node.ChildNodes)
    {
      if (childNode.NodeType == XmlNodeType.Element)
      {
        if (childNode.Name.ToLower() == "rdf:li")
        {
          this.ReadArrayItems(array, childNode, root);
        }
        else
        {
          string prefix = StringHelpers.StripPrefix(childNode.Prefix);
          XmpPackage xmpPackage = XmpPackageFactory.CreatePackage(prefix, childNode.NamespaceURI, false);
          this.ReadPackageNode(xmpPackage, childNode, root);
          array.AddPackage(xmpPackage);
        }
      }
      else if (childNode.NodeType == XmlNodeType.Text)
        array.AddItem(childNode.Value);
    }
  }

  private void ReadComplexValue(XmpPackage package, XmlNode node, XmpRdfRoot root)
  {
    // Returns early when the name is already in the package, so a stored value is not replaced.
    string uri = root.GetNamespaceUri(node.Prefix);
    string name = node.Name;
    if (uri == package.NamespaceUri)
      name = string.Format("{0}:{1}", package.Prefix, node.LocalName);
    if (package.ContainsKey(name))
      return;
    Aspose.PSD.Xmp.Types.Complex.ComplexTypeBase complexType = null;
    foreach (XmlNode childNode in node.ChildNodes)
    {
      if (childNode.NodeType == XmlNodeType.Element)
      {
        // The type is picked from the first element child's namespace; every element child then
        // adds its name and inner text to it.
        if (complexType == null)
        {
          switch (childNode.NamespaceURI)
          {
            case "http://ns.adobe.com/xap/1.0/sType/ResourceRef#":
              complexType = new Aspose.PSD.Xmp.Types.Complex.ResourceRef.ResourceRef();
              break;
            case "http://ns.adobe.com/xap/1.0/sType/ResourceEvent#":
              complexType = new Aspose.PSD.Xmp.Types.Complex.ResourceEvent.ResourceEvent();
              break;
            default:
              complexType = new Aspose.PSD.Xmp.Types.Complex.ComplexTypeBase(childNode.Prefix, childNode.NamespaceURI);
              break;
          }
        }
        complexType.Add(childNode.Name, childNode.InnerText);
      }
    }
    // With no element children nothing is stored; otherwise the type's namespace is registered on
    // the package before storing.
    if (complexType == null)
      return;
    package.RegisterNamespace(complexType.Prefix, complexType.NamespaceUri);
    package[name] = complexType;
  }
}
