/*
 * Holds a tree of text nodes read from a package entry and writes it out. ImportStream adds a
 * CompositeTextNode as the first child and fills it through BuildTree. AttachAtPath and
 * AttachNumbered then find a node under that first child by a slash-separated path and add a node
 * there, so they expect ImportStream to have run. Accept marks the archive entry named after this
 * node as modified now and writes every child.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class PathNode : TreeNode2
{
	internal PathNode(string name)
	{
		this.Name = name;
	}

	internal override void AcceptName(ref string xml)
	{
	}

	internal override void Accept(StreamTextWriter writer)
	{
		((Archive2)writer).Entries.GetEntry(this.Name).SetModified(DateTime.Now);
		// The prefix is cleared before the children write, and whatever they leave in it is
		// written once at the end.
		writer.Prefix = string.Empty;
		foreach (object obj in this.Children)
		{
			((TreeNode2)obj).Accept(writer);
		}
		writer.WriteText(writer.Prefix);
	}

	internal void ImportStream(Package package, string path)
	{
		ArchiveBuilder builder = new ArchiveBuilder();
		PackageEntry entry = package.FindEntry(path);
		if (entry == null)
		{
			// A missing entry leaves the tree unchanged, with no root child added.
			return;
		}
		CompositeTextNode rootNode = new CompositeTextNode();
		Stream stream = package.OpenStream(entry);
		try
		{
			builder.AddStream(stream);
			rootNode.text = StringPool.Lookup(-187695686);
			base.AddChild(rootNode);
			this.BuildTree(builder, rootNode);
		}
		finally
		{
			stream.Close();
		}
	}

	internal TreeNode2 FindNode(TreeNode2 parent, ArrayList nodeNames)
	{
		foreach (TreeNode2 child in parent.Children)
		{
			// The list is consumed from its end, so callers pass path segments reversed. Matched
			// segments are removed in place, and an empty list throws on this index once a child
			// is compared.
			if (child.Name == (string)nodeNames[nodeNames.Count - 1])
			{
				if (nodeNames.Count >= 2)
				{
					nodeNames.RemoveAt(nodeNames.Count - 1);
					return this.FindNode(parent, nodeNames);
				}
				return child;
			}
		}
		return null;
	}

	internal void AttachAtPath(string path, TreeNode2 node)
	{
		string[] array = path.Split(new char[]
		{
			'/'
		});
		ArrayList arrayList = new ArrayList();
		foreach (string text in array)
		{
			if (text.Length != 0)
			{
				arrayList.Add(text);
			}
		}
		// Reversing puts the first segment last, where FindNode reads it. Empty segments from
		// leading, trailing or doubled slashes were dropped above.
		arrayList.Reverse();
		CompositeTextNode root = (CompositeTextNode)this.Children[0];
		TreeNode2 target = this.FindNode(root, arrayList);
		if (target != null)
		{
			target.AddChild(node);
		}
	}

	internal void Placeholder(string first, string second, string third)
	{
	}

	internal void BuildTree(Node2 source, TreeNode2 target)
	{
		foreach (Node2 child in source.GetChildren())
		{
			switch (child.Kind)
			{
			case NodeKind2.Folder:
			case NodeKind2.RootFolder:
			{
				// Folders create no node of their own. The target's text is overwritten with the
				// folder path and the folder's contents go into the same target, so the last
				// folder visited sets the text.
				CompositeTextNode folderNode = (CompositeTextNode)target;
				folderNode.text = child.GetPath();
				this.BuildTree(child, folderNode);
				break;
			}
			case NodeKind2.File:
			{
				TreeNode2 node;
				// Files whose path ends with the looked-up suffix become entry lists without
				// content. Other files become elements carrying the file content. Both kinds copy
				// each entry as an attribute.
				if (child.GetPath().EndsWith(StringPool.Lookup(-187696008)))
				{
					EntryListWriter2 listNode = new EntryListWriter2(child.GetName());
					foreach (ArchiveEntry2 entry in child.GetEntries())
					{
						listNode.entries.Add(new Attribute3(entry.GetName(), entry.Value));
					}
					node = listNode;
				}
				else
				{
					Element2 elementNode = new Element2(child.GetName(), child.GetContent());
					foreach (ArchiveEntry2 entry in child.GetEntries())
					{
						elementNode.attributes.Add(new Attribute3(entry.GetName(), entry.Value));
					}
					node = elementNode;
				}
				target.AddChild(node);
				this.BuildTree(child, node);
				break;
			}
			default:
				continue;
			}
		}
	}

	internal void AttachNumbered(string path, TreeNode2 node)
	{
		string[] array = path.Split(new char[]
		{
			'/'
		});
		ArrayList arrayList = new ArrayList();
		foreach (string text in array)
		{
			if (text.Length != 0)
			{
				arrayList.Add(text);
			}
		}
		arrayList.Reverse();
		CompositeTextNode root = (CompositeTextNode)this.Children[0];
		TreeNode2 target = this.FindNode(root, arrayList);
		if (target != null)
		{
			if (node is EntryListWriter2)
			{
				foreach (Attribute3 attribute in ((EntryListWriter2)node).entries)
				{
					if (attribute.Name == StringPool.Lookup(-187696273))
					{
						// Appends the new node's 1-based position, so a target with two children
						// makes the value end in 3.
						attribute.Value += (target.Children.Count + 1).ToString();
					}
				}
			}
			else if (node is Element2)
			{
				foreach (Attribute3 attribute in ((Element2)node).attributes)
				{
					if (attribute.Name == StringPool.Lookup(-187696273))
					{
						attribute.Value += (target.Children.Count + 1).ToString();
					}
				}
			}
			target.AddChild(node);
		}
	}
}
