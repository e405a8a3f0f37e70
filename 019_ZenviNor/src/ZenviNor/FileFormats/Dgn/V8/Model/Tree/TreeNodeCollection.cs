/*
 * Gives list-style access to one node's children while storing none of them itself: every count,
 * lookup and edit goes through the owning node's children array and ChildCount. Key lookups
 * compare node Name case-insensitively under the invariant culture, and the index of the last hit
 * is remembered for repeat lookups. Single adds append through EnsureCapacity(1). AddRange
 * reserves room once and uses a cached start index so each node is written straight into its slot,
 * and that cache is -1 at any other time. Removal and clearing hand off to the nodes' own detach
 * logic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace ZenviNor.FileFormats.Dgn.V8.Model.Tree
{
	[ComVisible(false)]
	public class TreeNodeCollection : IList, ICollection, IEnumerable
	{
		internal TreeNodeCollection(TreeNode owner)
		{
			this.owner = owner;
		}

		internal int GetCachedIndex()
		{
			TreeNodeCollection treeNodeCollection = this;
			return treeNodeCollection.addRangeIndex;
		}

		internal void SetCachedIndex(int value)
		{
			this.addRangeIndex = value;
		}

		public virtual TreeNode this[int index]
		{
			get
			{
				bool flag = index < 0;
				if (flag)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				bool flag2 = index >= this.owner.ChildCount;
				if (flag2)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				return this.owner.children[index];
			}
			set
			{
				// Replaces an existing slot in place and points the new node's parent and index at
				// it; ChildCount does not change, so only existing positions can be set.
				bool flag = index < 0 || index >= this.owner.ChildCount;
				if (flag)
				{
					throw new ArgumentOutOfRangeException("index", index, string.Format("InvalidBoundArgument", "index", index));
				}
				bool flag2 = value == null;
				if (flag2)
				{
					throw new ArgumentNullException("value");
				}
				value.parentNode = this.owner;
				value.Index = index;
				this.owner.children[index] = value;
			}
		}

		object IList.this[int index]
		{
			get
			{
				TreeNodeCollection treeNodeCollection = this;
				return treeNodeCollection[index];
			}
			set
			{
				// A value that is not a TreeNode is rejected with ArgumentException instead of
				// being converted.
				TreeNode treeNode = value as TreeNode;
				bool flag = treeNode != null;
				if (flag)
				{
					this[index] = treeNode;
					return;
				}
				throw new ArgumentException("TreeNodeCollectionBadTreeNode", "value");
			}
		}

		public virtual TreeNode this[string key]
		{
			get
			{
				// A null or empty key, or a key that matches nothing, gives null instead of
				// throwing.
				bool flag = string.IsNullOrEmpty(key);
				TreeNode result;
				if (flag)
				{
					result = null;
				}
				else
				{
					int index = this.IndexOfKey(key);
					bool flag2 = this.IsValidIndex(index);
					if (flag2)
					{
						result = this[index];
					}
					else
					{
						result = null;
					}
				}
				return result;
			}
		}

		[Browsable(false)]
		public int Count
		{
			get
			{
				TreeNodeCollection treeNodeCollection = this;
				return treeNodeCollection.owner.ChildCount;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return this;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		public virtual TreeNode Add(string text)
		{
			TreeNode treeNode = new TreeNode(text);
			this.Add(treeNode);
			return treeNode;
		}

		public virtual TreeNode Add(string key, string text)
		{
			// The key becomes the node's Name, which is what Find, IndexOfKey and the string
			// indexer match against.
			TreeNode treeNode = new TreeNode(text);
			treeNode.Name = key;
			TreeNode treeNode2 = treeNode;
			this.Add(treeNode2);
			return treeNode2;
		}

		public virtual TreeNode Add(string key, string text, int imageIndex)
		{
			TreeNode treeNode = new TreeNode(text);
			treeNode.Name = key;
			TreeNode treeNode2 = treeNode;
			this.Add(treeNode2);
			return treeNode2;
		}

		public virtual TreeNode Add(string key, string text, string imageKey)
		{
			TreeNode treeNode = new TreeNode(text);
			treeNode.Name = key;
			TreeNode treeNode2 = treeNode;
			this.Add(treeNode2);
			return treeNode2;
		}

		public virtual TreeNode Add(string key, string text, string imageKey, string selectedImageKey)
		{
			TreeNode treeNode = new TreeNode(text);
			treeNode.Name = key;
			TreeNode treeNode2 = treeNode;
			this.Add(treeNode2);
			return treeNode2;
		}

		public virtual void AddRange(TreeNode[] nodes)
		{
			// Each entry is checked for null and for being an ancestor of the owner before
			// anything changes, so a bad entry leaves the collection untouched.
			bool flag = nodes == null;
			if (flag)
			{
				throw new ArgumentNullException("nodes");
			}
			bool flag2 = nodes.Length == 0;
			if (!flag2)
			{
				foreach (TreeNode treeNode in nodes)
				{
					if (treeNode == null)
					{
						throw new ArgumentNullException("node");
					}
					this.owner.CheckNotAncestor(treeNode);
				}
				// Records the first free slot and reserves room for the whole array at once, and
				// AddInternal then writes node i to that start plus i. With 2 existing children,
				// new nodes X, Y and Z land in slots 2, 3 and 4, and ChildCount reaches 5.
				this.owner.Nodes.SetCachedIndex(this.owner.ChildCount);
				this.owner.EnsureCapacity(nodes.Length);
				for (int i = nodes.Length - 1; i >= 0; i--)
				{
					this.AddInternal(nodes[i], i);
				}
				// Resetting to -1 puts Add back to plain appending.
				this.owner.Nodes.SetCachedIndex(-1);
			}
		}

		public TreeNode[] Find(string key, bool searchAllChildren)
		{
			// A null or empty key throws here, whereas the string indexer and IndexOfKey return
			// null or -1.
			bool flag = string.IsNullOrEmpty(key);
			if (flag)
			{
				throw new ArgumentNullException("key", "TreeNodeCollectionKeyEmpty");
			}
			List<TreeNode> list = this.FindInternal(key, searchAllChildren, this, new List<TreeNode>());
			return list.ToArray();
		}

		private List<TreeNode> FindInternal(string key, bool searchAllChildren, TreeNodeCollection treeNodeCollection, List<TreeNode> foundTreeNodes)
		{
			// Collects the matches at this level before descending and then descends into each
			// child in order, so a level's matches come ahead of those in its subtrees.
			for (int i = 0; i < treeNodeCollection.Count; i++)
			{
				bool flag = treeNodeCollection[i] != null && string.Equals(treeNodeCollection[i].Name, key, StringComparison.InvariantCultureIgnoreCase);
				if (flag)
				{
					foundTreeNodes.Add(treeNodeCollection[i]);
				}
			}
			bool flag2 = searchAllChildren;
			if (flag2)
			{
				for (int j = 0; j < treeNodeCollection.Count; j++)
				{
					bool flag3 = treeNodeCollection[j] != null && treeNodeCollection[j].Nodes != null && treeNodeCollection[j].Nodes.Count > 0;
					if (flag3)
					{
						foundTreeNodes = this.FindInternal(key, searchAllChildren, treeNodeCollection[j].Nodes, foundTreeNodes);
					}
				}
			}
			return foundTreeNodes;
		}

		public virtual int Add(TreeNode node)
		{
			return this.AddInternal(node, 0);
		}

		private int AddInternal(TreeNode node, int index)
		{
			bool flag = node == null;
			if (flag)
			{
				throw new ArgumentNullException("node");
			}
			this.owner.CheckNotAncestor(node);
			node.parentNode = this.owner;
			// A cached index other than -1 means AddRange has already reserved capacity, so the
			// node goes to start + index with no growth check; otherwise it is appended after
			// EnsureCapacity(1).
			int num = this.owner.Nodes.GetCachedIndex();
			bool flag2 = num != -1;
			if (flag2)
			{
				node.Index = num + index;
				this.owner.children[node.Index] = node;
			}
			else
			{
				this.owner.EnsureCapacity(1);
				node.Index = this.owner.ChildCount;
				this.owner.children[node.Index] = node;
			}
			TreeNode treeNode = this.owner;
			treeNode.ChildCount++;
			return node.Index;
		}

		int IList.Add(object node)
		{
			bool flag = node == null;
			if (flag)
			{
				throw new ArgumentNullException("node");
			}
			bool flag2 = node is TreeNode;
			int result;
			if (flag2)
			{
				result = this.Add((TreeNode)node);
			}
			else
			{
				// Any other object becomes a new node whose text is its ToString result.
				result = this.Add(node.ToString()).Index;
			}
			return result;
		}

		public bool Contains(TreeNode node)
		{
			return this.IndexOf(node) != -1;
		}

		public virtual bool ContainsKey(string key)
		{
			return this.IsValidIndex(this.IndexOfKey(key));
		}

		bool IList.Contains(object node)
		{
			bool flag = node is TreeNode;
			bool result;
			if (flag)
			{
				result = this.Contains((TreeNode)node);
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Matches by reference, not by text or name.
		/// </summary>
		public int IndexOf(TreeNode node)
		{
			for (int i = 0; i < this.Count; i++)
			{
				bool flag = this[i] == node;
				if (flag)
				{
					return i;
				}
			}
			return -1;
		}

		int IList.IndexOf(object node)
		{
			return ((node is TreeNode) ? this.IndexOf((TreeNode)node) : -1);
		}

		public virtual int IndexOfKey(string key)
		{
			bool flag = string.IsNullOrEmpty(key);
			int result;
			if (flag)
			{
				result = -1;
			}
			else
			{
				// The index from the last successful lookup is tried first. Otherwise the scan
				// returns the first matching child and remembers it, and a miss resets the memory
				// to -1.
				bool flag2 = this.IsValidIndex(this.lastAccessedIndex) && string.Equals(this[this.lastAccessedIndex].Name, key, StringComparison.InvariantCultureIgnoreCase);
				if (flag2)
				{
					result = this.lastAccessedIndex;
				}
				else
				{
					for (int i = 0; i < this.Count; i++)
					{
						bool flag3 = string.Equals(this[i].Name, key, StringComparison.InvariantCultureIgnoreCase);
						if (flag3)
						{
							this.lastAccessedIndex = i;
							return i;
						}
					}
					this.lastAccessedIndex = -1;
					result = -1;
				}
			}
			return result;
		}

		public virtual void Insert(int index, TreeNode node)
		{
			this.owner.CheckNotAncestor(node);
			// Out-of-range indexes are clamped, not rejected: -5 becomes 0, and 10 with 3 children
			// becomes 3, which appends.
			bool flag = index < 0;
			if (flag)
			{
				index = 0;
			}
			bool flag2 = index > this.owner.ChildCount;
			if (flag2)
			{
				index = this.owner.ChildCount;
			}
			this.owner.InsertChild(index, node);
		}

		void IList.Insert(int index, object node)
		{
			bool flag = node is TreeNode;
			if (flag)
			{
				this.Insert(index, (TreeNode)node);
			}
			else
			{
				throw new ArgumentException("TreeNodeCollectionBadTreeNode", "node");
			}
		}

		public virtual TreeNode Insert(int index, string text)
		{
			TreeNode treeNode = new TreeNode(text);
			this.Insert(index, treeNode);
			return treeNode;
		}

		public virtual TreeNode Insert(int index, string key, string text)
		{
			TreeNode treeNode = new TreeNode(text);
			treeNode.Name = key;
			TreeNode treeNode2 = treeNode;
			this.Insert(index, treeNode2);
			return treeNode2;
		}

		private bool IsValidIndex(int ix)
		{
			bool flag = ix >= 0;
			return flag && ix < this.Count;
		}

		public virtual void Clear()
		{
			this.owner.ResetChildren();
		}

		public void CopyTo(Array dest, int index)
		{
			// Copies nothing when there are no children; otherwise it writes ChildCount entries
			// into dest starting at index.
			bool flag = this.owner.ChildCount > 0;
			if (flag)
			{
				Array.Copy(this.owner.children, 0, dest, index, this.owner.ChildCount);
			}
		}

		public void Remove(TreeNode node)
		{
			// Detaches the node from whatever parent it has, without checking that it belongs to
			// this collection.
			node.Remove();
		}

		void IList.Remove(object node)
		{
			// Objects that are not TreeNode are ignored.
			bool flag = node is TreeNode;
			if (flag)
			{
				this.Remove((TreeNode)node);
			}
		}

		public virtual void RemoveAt(int index)
		{
			// The indexer throws ArgumentOutOfRangeException for a bad index before anything is
			// removed.
			this[index].Remove();
		}

		public virtual void RemoveByKey(string key)
		{
			// An empty or unmatched key removes nothing.
			int num = this.IndexOfKey(key);
			bool flag = this.IsValidIndex(num);
			if (flag)
			{
				this.RemoveAt(num);
			}
		}

		public IEnumerator GetEnumerator()
		{
			// Passes the current count along with the backing array, because the array is usually
			// longer than the number of children.
			object[] value = this.owner.children;
			int count = this.owner.ChildCount;
			ObjectArrayEnumerator enumerator = new ObjectArrayEnumerator(value, count);
			return enumerator;
		}

		private readonly TreeNode owner;

		private int lastAccessedIndex = -1;

		/// <summary>
		/// -1 outside AddRange; during AddRange it holds the slot for the first new node.
		/// </summary>
		private int addRangeIndex = -1;
	}
}
