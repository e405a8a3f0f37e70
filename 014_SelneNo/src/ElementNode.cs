/*
 * Holds a tree node with a name, an ordered list of child nodes, name/value attributes whose
 * values are SceneNode objects, and a text string. An optional ElementWriter2 context and an
 * ItemRegistry2 provider travel with the node, and the provider resolves labels for it. Lookups by
 * name scan the lists linearly in insertion order and return the first match. Dispose releases the
 * lists and both references.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Named element with attributes, child elements and optional text content.
/// </summary>
internal sealed class ElementNode : IDisposable
{
    private string _name;

    private ElementWriter2 _context;

    private ItemRegistry2 _provider;

    private List<NodeAttribute> _attributes = new List<NodeAttribute>();

    private List<ElementNode> _children = new List<ElementNode>();

    private string _text;

    /// <summary>
    /// The context is optional: the two-argument constructor leaves it null, and HasContext reports
    /// which constructor built the node.
    /// </summary>
    public ElementNode(string name, ElementWriter2 context, ItemRegistry2 provider)
        : this(name, provider)
    {
        _context = context;
    }

    public ElementNode(string name, ItemRegistry2 provider)
    {
        _name = name;
        _provider = provider;
    }

    public string GetName()
    {
        return _name;
    }

    public ElementWriter2 GetContext()
    {
        return _context;
    }

    public bool HasContext()
    {
        return _context != null;
    }

    public ItemRegistry2 GetProvider()
    {
        return _provider;
    }

    public string Resolve(string label)
    {
        return _provider.ResolveLabel(label);
    }

    /// <summary>
    /// A provider counts as active only when it exists and its count is not zero.
    /// </summary>
    public bool HasActiveProvider()
    {
        if (_provider == null)
        {
            return false;
        }

        return _provider.GetCount() != 0;
    }

    public void AddChild(ElementNode child)
    {
        _children.Add(child);
    }

    public bool HasChildren()
    {
        // After Dispose the list is null, so this returns false instead of throwing.
        if (_children == null)
        {
            return false;
        }

        return _children.Count != 0;
    }

    /// <summary>
    /// An index at or past the end yields null rather than an exception.
    /// </summary>
    public ElementNode GetChild(int index)
    {
        if (index < _children.Count)
        {
            return _children[index];
        }

        return null;
    }

    /// <summary>
    /// The name comparison is case-sensitive, and among duplicate names the earliest added child
    /// wins.
    /// </summary>
    public ElementNode FindChild(string name)
    {
        foreach (ElementNode child in _children)
        {
            if (child.GetName() == name)
            {
                return child;
            }
        }

        return null;
    }

    public IEnumerable<ElementNode> GetChildren()
    {
        return _children;
    }

    /// <summary>
    /// This is a lazy iterator, so the list is scanned only when the caller enumerates it.
    /// </summary>
    public IEnumerable<ElementNode> GetChildrenNamed(string name)
    {
        foreach (ElementNode child in _children)
        {
            if (child.GetName() == name)
            {
                yield return child;
            }
        }
    }

    public string GetText()
    {
        return _text;
    }

    public void SetText(string text)
    {
        _text = text;
    }

    /// <summary>
    /// Duplicate names are allowed; GetAttribute returns the first one added.
    /// </summary>
    public void AddAttribute(string name, SceneNode value)
    {
        _attributes.Add(new NodeAttribute(name, value));
    }

    public SceneNode GetAttribute(string name)
    {
        foreach (NodeAttribute attribute in _attributes)
        {
            if (name == attribute.GetName())
            {
                return attribute.GetValue();
            }
        }

        return null;
    }

    public bool HasAttributes()
    {
        return _attributes.Count != 0;
    }

    public IEnumerable<SceneNode> GetAttributeValues()
    {
        foreach (NodeAttribute attribute in _attributes)
        {
            yield return attribute.GetValue();
        }
    }

    public SceneNode GetFirstAttributeValue()
    {
        if (_attributes.Count == 0)
        {
            return null;
        }

        return _attributes[0].GetValue();
    }

    /// <summary>
    /// Child nodes are not disposed recursively. After this call, methods that touch the lists,
    /// other than HasChildren, would throw NullReferenceException, so the node must not be reused.
    /// </summary>
    public void Dispose()
    {
        if (_children != null)
        {
            _children.Clear();
            _children = null;
        }

        if (_attributes != null)
        {
            _attributes.Clear();
            _attributes = null;
        }

        _context = null;
        _provider = null;
    }

    public sealed class NodeAttribute
    {
        private string _name;

        private SceneNode _value;

        public NodeAttribute(string name, SceneNode value)
        {
            _name = name;
            _value = value;
        }

        public string GetName()
        {
            return _name;
        }

        public SceneNode GetValue()
        {
            return _value;
        }
    }
}
