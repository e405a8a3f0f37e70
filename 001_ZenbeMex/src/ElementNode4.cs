/*
 * Models one element in a node tree that can be written out, copied and walked. Accept streams the
 * element to an HtmlStreamWriter as open tag, then attributes, then each child recursively, then
 * close tag. Cloning is split in two: CloneDetached copies the element's own name, kind, metadata
 * and attributes, and Clone adds deep copies of the children on top of that. The explicit INode2
 * and IStyledNode2 members expose the name and the attributes to code written against those
 * interfaces, and most of them return fixed values.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal class ElementNode4 : TreeNode3, IStyledNode2, INode2, IShapeSource
{
	private readonly string name;

	private readonly NodeKind2 kind;

	private readonly IItemList children;

	private readonly AttributeSet3 attributes;

	private Metadata3 metadata;

	private double weight;

	private static readonly string[] EmptyNames = new string[0];

	internal ElementNode4(string name)
		: this(name, default(NodeKind2))
	{
	}

	internal ElementNode4(string name, NodeKind2 kind)
	{
		this.name = name;
		this.kind = kind;
		// A Void kind gets an EmptyItemList instead of a child list bound to this element, so void
		// elements are given no real child storage.
		children = ((kind == NodeKind2.Void) ? ((IItemList)new EmptyItemList()) : ((IItemList)new ElementChildList(this)));
		attributes = new AttributeSet3();
	}

	internal override void Accept(HtmlStreamWriter writer)
	{
		writer.OpenElement(name, kind);
		attributes.Write(writer);
		foreach (TreeNode3 item in children)
		{
			item.Accept(writer);
		}
		writer.CloseElement();
	}

	/// <summary>
	/// Builds a depth-first pre-order list, with each child placed ahead of its own descendants.
	/// For example, children A(B, C) and D give A, B, C, D.
	/// </summary>
	internal IList<TreeNode3> GetDescendants()
	{
		List<TreeNode3> list = new List<TreeNode3>();
		foreach (TreeNode3 item in children)
		{
			list.Add(item);
			if (item is ElementNode4 element)
			{
				list.AddRange(element.GetDescendants());
			}
		}
		return list;
	}

	internal string GetName2()
	{
		return name;
	}

	internal IItemList GetChildren2()
	{
		return children;
	}

	internal AttributeSet3 GetAttributes()
	{
		return attributes;
	}

	/// <summary>
	/// Produces a deep copy: the detached copy of this element receives a clone of every child,
	/// added in the original order.
	/// </summary>
	internal override TreeNode3 Clone()
	{
		ElementNode4 clone = (ElementNode4)CloneDetached();
		foreach (TreeNode3 item in children)
		{
			clone.GetChildren2().Add(item.Clone());
		}
		return clone;
	}

	/// <summary>
	/// Copies only this element's own data: name, kind, metadata and the attribute entries. The
	/// attribute entries are added as they are, without calling Clone on them, and the copy has no
	/// children.
	/// </summary>
	internal override TreeNode3 CloneDetached()
	{
		ElementNode4 clone = new ElementNode4(name, kind);
		clone.SetMetadata(GetMetadata());
		foreach (Attribute3 attribute in attributes)
		{
			clone.GetAttributes().Add(attribute);
		}
		return clone;
	}

	/// <summary>
	/// Follows the chain returned by Data() until it reaches null, then reverses the list so the
	/// outermost element comes first. For example, a chain parent, grandparent, root returns root,
	/// grandparent, parent.
	/// </summary>
	internal ElementNode4[] GetAncestors()
	{
		List<ElementNode4> list = new List<ElementNode4>();
		for (ElementNode4 ancestor = Data(); ancestor != null; ancestor = ancestor.Data())
		{
			list.Add(ancestor);
		}
		ElementNode4[] array = new ElementNode4[list.Count];
		for (int index = 0; index < list.Count; index++)
		{
			array[array.Length - index - 1] = list[index];
		}
		return array;
	}

	internal void ClearAll()
	{
		attributes.Clear();
		children.Clear();
	}

	internal Metadata3 GetMetadata()
	{
		return metadata;
	}

	internal void SetMetadata(Metadata3 value)
	{
		metadata = value;
	}

	internal double GetWeight()
	{
		return weight;
	}

	internal void SetWeight(double value)
	{
		weight = value;
	}

	[SpecialName]
	public PropertyBag5 GetSource()
	{
		// The attribute is looked up under a fixed key and treated as a NamedSourceNode. When that
		// attribute is absent, the method returns PropertyBag5.Default2 rather than null.
		string text = StringTable2.Lookup(-2076937115);
		NamedSourceNode source = (NamedSourceNode)attributes[text];
		if (source == null)
		{
			return PropertyBag5.Default2;
		}
		return source.GetSource();
	}

	INode2 INode2.Parent2()
	{
		return Data();
	}

	INode2 INode2.FirstChild()
	{
		return null;
	}

	INode2 INode2.NextElementSibling()
	{
		return null;
	}

	INode2 INode2.ParentElement()
	{
		return null;
	}

	INode2[] INode2.GetChildren()
	{
		return null;
	}

	bool IStyledNode2.HasSingleChild()
	{
		return false;
	}

	bool IStyledNode2.IsComment()
	{
		return false;
	}

	bool IStyledNode2.IsText()
	{
		return false;
	}

	bool IStyledNode2.IsCData()
	{
		return false;
	}

	bool IStyledNode2.IsProcessingInstruction()
	{
		return false;
	}

	bool IStyledNode2.IsDocumentType()
	{
		return false;
	}

	string INode2.GetText()
	{
		return null;
	}

	string INode2.GetAttribute(string attributeName)
	{
		return ((INode2)this).GetAttributeOrDefault(attributeName, (string)null);
	}

	string INode2.GetAttributeOrDefault(string attributeName, string defaultValue)
	{
		Attribute3 attribute = GetAttributes()[attributeName];
		if (attribute == null)
		{
			return defaultValue;
		}
		return attribute.DisplayName();
	}

	string[] INode2.GetAttributeNames()
	{
		// Reports at most one name, taken from the value of one fixed attribute. An empty value is
		// treated the same as a missing attribute and yields the shared empty array.
		string text = ((INode2)this).GetAttributeOrDefault(StringTable2.Lookup(-2076940238), string.Empty);
		if (text == string.Empty)
		{
			return EmptyNames;
		}
		return new string[1] { text };
	}

	string INode2.GetNamespaceUri()
	{
		return null;
	}

	string INode2.GetPrefix()
	{
		return null;
	}

	string INode2.GetName()
	{
		return GetName2();
	}

	bool INode2.IsLocked()
	{
		return false;
	}
}
