using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Converts an <see cref="System.Xml.XmlDocument"/> to a <see cref="System.Data.DataSet"/>.
/// </summary>
internal sealed class XmlDataSetFlattener
{
    /// <summary>
    /// (joined parent and child id, newId) for nodes with several parents.
    /// </summary>
    private readonly Dictionary<string, string> emptyElementLinks = new Dictionary<string, string>();

    /// <summary>
    /// (childId, parentId(s)).
    /// </summary>
    private readonly Dictionary<string, List<string>> childParentIds = new Dictionary<string, List<string>>();

    private XmlDataSetFlattener()
    {
    }

    /// <summary>
    /// Length of the suffix that is appended to the names of renamed elements.
    /// </summary>
    internal static readonly int GuidStringLength = string.Format(StringTable2.Lookup(-2076730894), Guid.Empty).Length;

    /// <summary>
    /// Converts an xml document to a data set.
    /// </summary>
    /// <param name="document">
    /// The xml document to convert.
    /// </param>
    /// <returns>
    /// The resulting data set.
    /// </returns>
    internal static DataSet Flatten(XmlDocument document)
    {
        XmlDataSetFlattener flattener = new XmlDataSetFlattener();
        return flattener.ConvertDocument(document);
    }

    /// <summary>
    /// Converts an xml document to a data set.
    /// </summary>
    /// <param name="document">
    /// The xml document to convert.
    /// </param>
    /// <returns>
    /// The resulting data set.
    /// </returns>
    private DataSet ConvertDocument(XmlDocument document)
    {
        // Both maps are cleared first so ids and renames from an earlier conversion cannot leak
        // into this one.
        this.emptyElementLinks.Clear();
        this.childParentIds.Clear();
        // The tree is renamed in place before serialization, so the data set sees each renamed
        // element as its own table instead of one table with several parents.
        this.ProcessChildren(document);
        DataSet result = ReadDataSet(document);
        result.DataSetName += StringTable2.Lookup(-2076731380);
        return result;
    }

    /// <summary>
    /// Converts an xml document to a data set.
    /// </summary>
    /// <param name="document">
    /// The xml document to convert.
    /// </param>
    /// <returns>
    /// The resulting data set.
    /// </returns>
    private static DataSet ReadDataSet(XmlDocument document)
    {
        MemoryStream stream = new MemoryStream();
        StringUnescaper.cuvk(document, stream);
        // The stream is rewound because ReadXml reads from the current position, which sits at the
        // end after writing.
        stream.Position = 0L;
        DataSet dataSet = new DataSet();
        dataSet.ReadXml(stream);
        return dataSet;
    }

    /// <summary>
    /// Renames element nodes that have several parents and records the links between child and parent nodes.
    /// </summary>
    /// <param name="parent">
    /// The node whose children are processed.
    /// </param>
    private void ProcessChildren(XmlNode parent)
    {
        // The loop advances from the node returned by RenameElement, since the original node has
        // been replaced and no longer has a sibling chain.
        for (XmlNode node = parent.FirstChild; node != null; node = node.NextSibling)
        {
            // Elements with no attributes and no child elements are skipped, so they are never
            // renamed, never recorded as a child and never descended into.
            if (node.NodeType == XmlNodeType.Element && !IsEmpty(node))
            {
                string newId = this.GetNewId(node);
                if (newId != null)
                {
                    // Renaming happens before the link is recorded, so the parent list is kept
                    // under the new name rather than the shared one.
                    node = RenameElement(node, newId);
                }

                // The link is recorded before descending, so IsRecursive can walk up through this
                // node while its children are checked.
                this.AddParentLink(node);
                this.ProcessChildren(node);
            }
        }
    }

    /// <summary>
    /// Adds relation to the table with links between child and parent nodes.
    /// </summary>
    /// <param name="node">
    /// Child node.
    /// </param>
    private void AddParentLink(XmlNode node)
    {
        string childId = GetNodeId(node);
        string parentId = GetNodeId(node.ParentNode);
        // Each child keeps a distinct list of parent ids; a parent seen again under the same child
        // adds nothing.
        if (this.childParentIds.TryGetValue(childId, out List<string> parentIds))
        {
            if (!parentIds.Contains(parentId))
            {
                parentIds.Add(parentId);
            }
        }
        else
        {
            parentIds = new List<string>(2) { parentId };
            this.childParentIds.Add(childId, parentIds);
        }
    }

    /// <summary>
    /// Gets new id for a node with multiple parents.
    /// </summary>
    /// <param name="node">
    /// The current node.
    /// </param>
    /// <returns>
    /// New id for current node or null.
    /// </returns>
    private string GetNewId(XmlNode node)
    {
        string childId = GetNodeId(node);
        string parentId = GetNodeId(node.ParentNode);
        // A child is renamed when it is its own ancestor or when it has already been seen under at
        // least two other parents. For example, with parents A and B recorded, a third parent C
        // triggers a rename, but A or B again does not.
        if (this.IsRecursive(childId, parentId) || this.HasMultipleParents(childId, parentId))
        {
            string joinedId = JoinIds(parentId, childId);
            // The same parent and child pair always reuses the first new id, so repeated
            // occurrences under one parent map to one table.
            this.emptyElementLinks.TryGetValue(joinedId, out string newId);
            if (newId == null)
            {
                return this.CreateNewId(node, joinedId);
            }

            return newId;
        }

        return null;
    }

    /// <summary>
    /// Checks whether child node links to several parent nodes.
    /// </summary>
    /// <param name="childId">
    /// The child node id.
    /// </param>
    /// <param name="parentId">
    /// The parent node id.
    /// </param>
    /// <returns>
    /// Returns true when the child node links to several parent nodes, otherwise false.
    /// </returns>
    private bool HasMultipleParents(string childId, string parentId)
    {
        this.childParentIds.TryGetValue(childId, out List<string> parentIds);
        return parentIds != null && !parentIds.Contains(parentId) && parentIds.Count > 1;
    }

    /// <summary>
    /// Checks child and parent ids on repeating links.
    /// </summary>
    /// <param name="childId">
    /// The child node id.
    /// </param>
    /// <param name="parentId">
    /// The parent node id.
    /// </param>
    /// <returns>
    /// Returns true when the child node is the same as the parent node (recursive nodes), otherwise false.
    /// </returns>
    private bool IsRecursive(string childId, string parentId)
    {
        // Ids are compared by namespace and name, so an element nested in an element with the same
        // id counts as recursive.
        if (childId == parentId)
        {
            return true;
        }

        // This walks the recorded parent links upward. It only ends if those links contain no
        // cycle, which renaming recursive elements is meant to prevent.
        if (!this.childParentIds.TryGetValue(parentId, out List<string> parentIds))
        {
            return false;
        }

        foreach (string ancestorId in parentIds)
        {
            if (this.IsRecursive(childId, ancestorId))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Creates the new id for a node with multiple parents.
    /// </summary>
    /// <param name="node">
    /// The node with several parents. 
    /// </param>
    /// <param name="joinedId">
    /// The joined parent and child id under which the new id is stored.
    /// </param>
    /// <returns>
    /// The new id for the <see cref="T:System.Xml.XmlNode"/>.
    /// </returns>
    private string CreateNewId(XmlNode node, string joinedId)
    {
        Guid guid = Guid.NewGuid();
        // The suffix is built from a fresh GUID with the same format string that GuidStringLength
        // measures, so its length always equals that constant.
        string newId = node.Name + string.Format(StringTable2.Lookup(-2076730894), guid);
        this.emptyElementLinks[joinedId] = newId;
        return newId;
    }

    /// <summary>
    /// Checks whether an <see cref="System.Xml.XmlNode"/> has no information.
    /// </summary>
    /// <param name="node">
    /// The source <see cref="System.Xml.XmlNode"/>.
    /// </param>
    /// <returns>
    /// Returns true when the <see cref="System.Xml.XmlNode"/> has no information, otherwise false.
    /// </returns>
    private static bool IsEmpty(XmlNode node)
    {
        if (node.Attributes != null && node.Attributes.Count > 0)
        {
            return false;
        }

        XmlNode child = node.FirstChild;
        // Text, comments and other non-element children do not count, so an element with only text
        // and no attributes is treated as empty.
        while (child != null && child.NodeType != XmlNodeType.Element)
        {
            child = child.NextSibling;
        }

        return child == null;
    }

    /// <summary>
    /// Joins child id with a parent id.
    /// </summary>
    /// <param name="parentId">
    /// The parent id.
    /// </param>
    /// <param name="childId">
    /// The child id.
    /// </param>
    /// <returns>
    /// Returns a joined id.
    /// </returns>
    private static string JoinIds(string parentId, string childId)
    {
        return parentId + StringTable2.Lookup(-2076913782) + childId;
    }

    /// <summary>
    /// Getting an id by element name and (if exists) its namespace.
    /// </summary>
    /// <param name="node">
    /// The source <see cref="T:System.Xml.XmlNode"/>.
    /// </param>
    /// <returns>
    /// The id for the source element.
    /// </returns>
    private static string GetNodeId(XmlNode node)
    {
        // Elements without a valid namespace are identified by name alone, and elements in a
        // namespace by the namespace joined with the name.
        if (!StringHelper.IsValid(node.NamespaceURI))
        {
            return node.Name;
        }

        return node.NamespaceURI + StringTable2.Lookup(-2076874239) + node.Name;
    }

    /// <summary>
    /// Renames the element node.
    /// </summary>
    /// <param name="node">
    /// Source (current) node.
    /// </param>
    /// <param name="newName">
    /// New name.
    /// </param>
    /// <returns>
    /// Returns a new element with the new name.
    /// </returns>
    private static XmlElement RenameElement(XmlNode node, string newName)
    {
        XmlNode parent = node.ParentNode;
        // The new element has no namespace or prefix even when the source had one.
        XmlElement element = node.OwnerDocument.CreateElement(newName);
        // Each attribute is removed before it is appended because an attribute can belong to only
        // one element; index 0 is taken each time as the collection shrinks.
        while (node.Attributes.Count > 0)
        {
            XmlAttribute attribute = node.Attributes[0];
            node.Attributes.Remove(attribute);
            element.Attributes.Append(attribute);
        }

        // AppendChild moves the node away from the source, so FirstChild advances on its own until
        // the source is empty.
        while (node.FirstChild != null)
        {
            element.AppendChild(node.FirstChild);
        }

        parent.ReplaceChild(element, node);
        return element;
    }
}
