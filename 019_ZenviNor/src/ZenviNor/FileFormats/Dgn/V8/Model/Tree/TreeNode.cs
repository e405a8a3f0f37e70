/*
 * Maintains a mutable tree in which each node owns a growable array of children with a live count,
 * and each child records its parent and its own slot index. Insert, detach and reset shift array
 * entries and renumber siblings so that children[i].Index stays equal to i. The owning tree is
 * stored on the root node, found by walking parent links and then cached, and detaching clears
 * that cache. The tree's root node is hidden from Parent, Level and FullPath, so its direct
 * children act as top-level nodes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;

namespace ZenviNor.FileFormats.Dgn.V8.Model.Tree
{
	[DefaultProperty("Text")]
	[ComVisible(false)]
	public partial class TreeNode
	{
		internal TreeNode(Tree tree) : this()
		{
			this.OwningTree = tree;
		}

		public TreeNode(string text) : this()
		{
			this.textValue = text;
		}

		[Browsable(false)]
		public TreeNode FirstNode
		{
			get
			{
				TreeNode treeNode = this;
				bool flag = treeNode.ChildCount == 0;
				TreeNode result;
				if (flag)
				{
					result = null;
				}
				else
				{
					TreeNode treeNode2 = this;
					result = treeNode2.children[0];
				}
				return result;
			}
		}

		[Browsable(false)]
		public string FullPath
		{
			// Throws when no owning tree can be found, because the separator comes from the tree.
			// For root R with child A and grandchild B and separator \, B yields A\B.
			get
			{
				Tree left = this.Tree;
				bool flag = left != null;
				if (flag)
				{
					StringBuilder stringBuilder = new StringBuilder();
					this.AppendPath(stringBuilder, left.PathSeparator);
					return stringBuilder.ToString();
				}
				throw new InvalidOperationException("Tree");
			}
		}

		[Browsable(false)]
		public TreeNode LastNode
		{
			get
			{
				TreeNode treeNode = this;
				bool flag = treeNode.ChildCount == 0;
				TreeNode result;
				if (flag)
				{
					result = null;
				}
				else
				{
					TreeNode treeNode2 = this;
					result = treeNode2.children[treeNode2.ChildCount - 1];
				}
				return result;
			}
		}

		[Browsable(false)]
		public int Level
		{
			// Counts steps through Parent, which reports null for the tree's root, so a direct
			// child of the root is level 0 and its child is level 1.
			get
			{
				bool flag = this.Parent == null;
				int result;
				if (flag)
				{
					result = 0;
				}
				else
				{
					result = this.Parent.Level + 1;
				}
				return result;
			}
		}

		[Browsable(false)]
		public TreeNode NextNode
		{
			// Returns the sibling at Index + 1 in the parent's list, or null for the last child or
			// a node with no parent.
			get
			{
				TreeNode treeNode = this;
				bool flag = treeNode.parentNode != null;
				TreeNode result;
				if (flag)
				{
					TreeNode treeNode2 = this;
					bool flag2 = treeNode2.Index + 1 < treeNode2.parentNode.Nodes.Count;
					if (flag2)
					{
						TreeNode treeNode3 = this;
						result = treeNode3.parentNode.Nodes[treeNode3.Index + 1];
						return result;
					}
				}
				result = null;
				return result;
			}
		}

		[Browsable(false)]
		[ListBindable(false)]
		public TreeNodeCollection Nodes
		{
			// Created on first access; the collection keeps no list of its own and works on this
			// node's children array and ChildCount.
			get
			{
				bool flag = this.nodes == null;
				if (flag)
				{
					this.nodes = new TreeNodeCollection(this);
				}
				return this.nodes;
			}
		}

		[Browsable(false)]
		public TreeNode Parent
		{
			get
			{
				Tree left = this.Tree;
				bool flag = left != null;
				if (flag)
				{
					bool flag2 = this.parentNode == left.Root;
					if (flag2)
					{
						return null;
					}
				}
				return this.parentNode;
			}
		}

		[Browsable(false)]
		public TreeNode PrevNode
		{
			// While the parent's collection holds a cached range-add index above zero, that value
			// replaces this node's Index as the position to step back from; the first child or a
			// parentless node gives null.
			get
			{
				bool flag = this.parentNode == null;
				TreeNode result;
				if (flag)
				{
					result = null;
				}
				else
				{
					int num = this.Index;
					int num2 = this.parentNode.Nodes.GetCachedIndex();
					bool flag2 = num2 > 0;
					if (flag2)
					{
						num = num2;
					}
					bool flag3 = num > 0 && num <= this.parentNode.Nodes.Count;
					if (flag3)
					{
						result = this.parentNode.Nodes[num - 1];
					}
					else
					{
						result = null;
					}
				}
				return result;
			}
		}

		[DefaultValue(null)]
		[TypeConverter(typeof(StringConverter))]
		[Localizable(false)]
		public object Tag
		{
			get
			{
				TreeNode treeNode = this;
				return treeNode.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		[Localizable(true)]
		public string Text
		{
			get
			{
				TreeNode treeNode = this;
				string text = treeNode.textValue;
				bool flag = text == null;
				if (flag)
				{
					text = string.Empty;
				}
				return text;
			}
			set
			{
				this.textValue = value;
			}
		}

		public string Name
		{
			get
			{
				TreeNode treeNode = this;
				string result = treeNode.nameValue;
				bool flag = result == null;
				if (flag)
				{
					result = string.Empty;
				}
				return result;
			}
			set
			{
				this.nameValue = value;
			}
		}

		[Browsable(false)]
		public Tree Tree
		{
			// Caches the tree found by walking up to the root; DetachNode clears the cache, so a
			// detached node looks it up again on the next access.
			get
			{
				bool flag = this.OwningTree == null;
				if (flag)
				{
					this.OwningTree = this.FindTree();
				}
				return this.OwningTree;
			}
		}

		/// <summary>
		/// Detaches children starting from the last one, so no removal has to shift later siblings,
		/// then drops the array. IsModified stays set while this runs and is cleared in finally
		/// even if detaching throws.
		/// </summary>
		internal void ResetChildren()
		{
			Tree tree = this.Tree;
			try
			{
				bool flag = tree != null;
				if (flag)
				{
					tree.IsModified = true;
				}
				while (this.ChildCount > 0)
				{
					this.children[this.ChildCount - 1].DetachNode(true);
				}
				this.children = null;
			}
			finally
			{
				if (tree != null)
				{
					tree.IsModified = false;
				}
				this.arranged = true;
			}
		}

		/// <summary>
		/// A first allocation holds at least 4 slots. Adding one child doubles the current count,
		/// so a full 4-slot array grows to 8; adding several grows to exactly ChildCount + count,
		/// so 4 plus 3 gives 7.
		/// </summary>
		internal void EnsureCapacity(int count)
		{
			int num = count;
			bool flag = num < 4;
			if (flag)
			{
				num = 4;
			}
			bool flag2 = this.children == null;
			if (flag2)
			{
				this.children = new TreeNode[num];
			}
			else
			{
				bool flag3 = this.ChildCount + count > this.children.Length;
				if (flag3)
				{
					num = this.ChildCount + count;
					bool flag4 = count == 1;
					if (flag4)
					{
						num = this.ChildCount * 2;
					}
					TreeNode[] destinationArray = new TreeNode[num];
					Array.Copy(this.children, 0, destinationArray, 0, this.ChildCount);
					this.children = destinationArray;
				}
			}
		}

		internal Tree FindTree()
		{
			TreeNode treeNode = this;
			while (treeNode.parentNode != null)
			{
				treeNode = treeNode.parentNode;
			}
			return treeNode.OwningTree;
		}

		/// <summary>
		/// Recurses to the root first so text is written top-down; the root writes nothing, and no
		/// separator precedes a child of the root.
		/// </summary>
		private void AppendPath(StringBuilder builder, string separator)
		{
			bool flag = this.parentNode != null;
			if (flag)
			{
				this.parentNode.AppendPath(builder, separator);
				bool flag2 = this.parentNode.parentNode != null;
				if (flag2)
				{
					builder.Append(separator);
				}
				builder.Append(this.textValue);
			}
		}

		/// <summary>
		/// A node with children A and B, where A has 3 children, gives 2, or 5 with
		/// includeSubTrees.
		/// </summary>
		public int GetNodeCount(bool includeSubTrees)
		{
			int num = this.ChildCount;
			bool flag = includeSubTrees;
			if (flag)
			{
				for (int i = 0; i < this.ChildCount; i++)
				{
					num += this.children[i].GetNodeCount(true);
				}
			}
			return num;
		}

		/// <summary>
		/// Throws if the given node is this node or any of its ancestors, because attaching it here
		/// would create a cycle.
		/// </summary>
		internal void CheckNotAncestor(TreeNode treeNode)
		{
			TreeNode treeNode2 = this;
			while (treeNode2 != null)
			{
				bool flag = treeNode2 == treeNode;
				if (flag)
				{
					throw new ArgumentException("TreeViewCircularReference");
				}
				treeNode2 = treeNode2.parentNode;
			}
		}

		/// <summary>
		/// Shifts entries from index onward one slot right and renumbers each; EnsureCapacity(1)
		/// runs first so slot ChildCount exists.
		/// </summary>
		internal void InsertChild(int index, TreeNode node)
		{
			this.EnsureCapacity(1);
			node.parentNode = this;
			node.Index = index;
			for (int i = this.ChildCount; i > index; i--)
			{
				this.children[i] = this.children[i - 1];
				this.children[i].Index = i;
			}
			this.children[index] = node;
			this.ChildCount++;
		}

		public void Remove()
		{
			this.DetachNode(true);
		}

		/// <summary>
		/// Descendants are detached with fixup false, which only clears their cached tree and keeps
		/// their parent and child links. With fixup, later siblings shift left: removing B from
		/// A,B,C leaves C at index 1, nulls slot 2 and drops the count to 2.
		/// </summary>
		internal void DetachNode(bool fixup)
		{
			for (int i = 0; i < this.ChildCount; i++)
			{
				this.children[i].DetachNode(false);
			}
			bool flag = fixup && this.parentNode != null;
			if (flag)
			{
				for (int j = this.Index; j < this.parentNode.ChildCount - 1; j++)
				{
					this.parentNode.children[j] = this.parentNode.children[j + 1];
					this.parentNode.children[j].Index = j;
				}
				this.parentNode.children[this.parentNode.ChildCount - 1] = null;
				this.parentNode.ChildCount--;
				this.parentNode = null;
			}
			this.OwningTree = null;
		}

		public override string ToString()
		{
			return "TreeNode: " + this.textValue;
		}

		internal string textValue;

		internal string nameValue;

		internal bool arranged;

		internal int Index;

		internal int ChildCount;

		internal TreeNode[] children;

		internal TreeNode parentNode;

		internal Tree OwningTree;

		private TreeNodeCollection nodes;

		private object tag;
	}
}
