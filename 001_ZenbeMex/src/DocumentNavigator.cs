/*
 * Lets System.Xml XPath expressions select nodes from a ZenbeMex node tree. Each node is shown as
 * an element named by its runtime class name, document nodes act as the root, and attributes,
 * namespaces and IDs are reported as absent. SelectNodes and SelectNode build a navigator on the
 * starting node and run Select on it. Results come back as clones whose current node is read
 * through GetNode. Clones share the document and name table but move independently.
 */
using System.Numerics;
using System.IO.Compression;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization.Formatters.Binary;
using System.Net.Sockets;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Data;
using System.Linq;

using Image = System.Drawing.Image;
using Projection = ZenbeMex.Drawing.Charts.Projection;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

internal sealed class DocumentNavigator : System.Xml.XPath.XPathNavigator
{
	internal DocumentNavigator(ZenbeMex.Node node)
	{
		document = node.Document;
		currentNode = node;
		nameTable = new System.Xml.NameTable();
		// Registers the empty string so Prefix and NamespaceURI, which look it up with Get, return
		// the table's atomized empty string rather than null.
		nameTable.Add(string.Empty);
	}

	private DocumentNavigator(DocumentNavigator other)
	{
		document = other.document;
		currentNode = other.currentNode;
		// Sharing the name table keeps atomized names comparable by reference across clones.
		nameTable = other.nameTable;
	}

	internal static ZenbeMex.NodeList SelectNodes(ZenbeMex.Node node, string xpath)
	{
		return new ZenbeMex.NodeList(new DocumentNavigator(node).Select(xpath));
	}

	internal static ZenbeMex.Node SelectNode(ZenbeMex.Node node, string xpath)
	{
		System.Xml.XPath.XPathNodeIterator iterator = new DocumentNavigator(node).Select(xpath);
		if (iterator.MoveNext())
		{
			// Iterator results are clones of this navigator type, so the cast holds; only the
			// first match is returned, and null when nothing matches.
			return ((DocumentNavigator)iterator.Current).GetNode();
		}

		return null;
	}

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly ZenbeMex.DocumentBase document;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private ZenbeMex.Node currentNode;

	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Xml.NameTable nameTable;

	public override System.Xml.XPath.XPathNodeType NodeType
	{
		get
		{
			var result = default(System.Xml.XPath.XPathNodeType);
			var nodeType = currentNode.NodeType;
			// Only Document and GlossaryDocument map to Root; every other node is reported as
			// Element, so a text() node test matches nothing here.
			switch (nodeType)
			{
				case ZenbeMex.NodeType.Document:
				case ZenbeMex.NodeType.GlossaryDocument:
					result = System.Xml.XPath.XPathNodeType.Root;
					break;
				default:
					result = System.Xml.XPath.XPathNodeType.Element;
					break;
			}

			return result;
		}
	}

	public override string LocalName
	{
		get
		{
			// Add comes before Get so the returned string is the atomized instance; for a node
			// whose class is Paragraph, the table's single "Paragraph" string comes back and a
			// name test like //Paragraph matches it.
			nameTable.Add(Name);
			return nameTable.Get(Name);
		}
	}

	public override string Name
	{
		get
		{
			// Uses the runtime class, so each subclass appears under its own name.
			return currentNode.GetType().Name;
		}
	}

	public override string Prefix
	{
		get
		{
			return nameTable.Get(string.Empty);
		}
	}

	public override string NamespaceURI
	{
		get
		{
			return nameTable.Get(string.Empty);
		}
	}

	public override string Value
	{
		get
		{
			// XPath string comparisons against a node use this text.
			return currentNode.GetText();
		}
	}

	public override string BaseURI
	{
		get
		{
			return string.Empty;
		}
	}

	public override string XmlLang
	{
		get
		{
			return string.Empty;
		}
	}

	public override bool IsEmptyElement
	{
		get
		{
			return false;
		}
	}

	public override System.Xml.XmlNameTable NameTable
	{
		get
		{
			return nameTable;
		}
	}

	public override bool HasAttributes
	{
		get
		{
			return false;
		}
	}

	public override bool HasChildren
	{
		get
		{
			// A composite node with no children reports false, the same as a non-composite node.
			return currentNode.IsComposite && ((ZenbeMex.CompositeNode)currentNode).FirstChild != null;
		}
	}

	public ZenbeMex.Node GetNode()
	{
		return currentNode;
	}

	public override System.Xml.XPath.XPathNavigator Clone()
	{
		return new DocumentNavigator(this);
	}

	public override string GetAttribute(string localName, string namespaceUri)
	{
		return string.Empty;
	}

	public override bool MoveToAttribute(string localName, string namespaceUri)
	{
		return false;
	}

	public override bool MoveToFirstAttribute()
	{
		return false;
	}

	public override bool MoveToNextAttribute()
	{
		return false;
	}

	public override string GetNamespace(string name)
	{
		return string.Empty;
	}

	public override bool MoveToNamespace(string name)
	{
		return false;
	}

	public override bool MoveToFirstNamespace(System.Xml.XPath.XPathNamespaceScope scope)
	{
		return false;
	}

	public override bool MoveToNextNamespace(System.Xml.XPath.XPathNamespaceScope scope)
	{
		return false;
	}

	public override bool MoveToNext()
	{
		return MoveToNode(currentNode.NextSibling);
	}

	public override bool MoveToPrevious()
	{
		return MoveToNode(currentNode.PreviousSibling);
	}

	public override bool MoveToFirst()
	{
		// A node without a parent has no sibling list to rewind, so the position stays put.
		if (currentNode.ParentNode == null)
		{
			return false;
		}

		return MoveToNode(currentNode.ParentNode.FirstChild);
	}

	public override bool MoveToFirstChild()
	{
		// The short-circuit keeps non-composite nodes from reaching the cast.
		return currentNode.IsComposite && MoveToNode(((ZenbeMex.CompositeNode)currentNode).FirstChild);
	}

	public override bool MoveToParent()
	{
		return MoveToNode(currentNode.ParentNode);
	}

	public override void MoveToRoot()
	{
		// The shared document is the target whatever node the navigator started on.
		MoveToNode(document);
	}

	public override bool MoveTo(System.Xml.XPath.XPathNavigator other)
	{
		// The other navigator must be a DocumentNavigator, or the cast throws
		// InvalidCastException.
		return MoveToNode(((DocumentNavigator)other).currentNode);
	}

	public override bool MoveToId(string id)
	{
		return false;
	}

	public override bool IsSamePosition(System.Xml.XPath.XPathNavigator other)
	{
		// Position equality is reference identity of the nodes.
		return (object)currentNode == (object)((DocumentNavigator)other).currentNode;
	}

	private bool MoveToNode(ZenbeMex.Node node)
	{
		// A null target leaves the position unchanged and reports false, which the sibling, child
		// and parent moves above rely on at list ends and at the top of the tree.
		if (node != null)
		{
			currentNode = node;
			return true;
		}

		return false;
	}
}
