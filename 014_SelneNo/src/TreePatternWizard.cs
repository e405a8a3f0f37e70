/*
 * Finds, indexes, matches and compares trees through an IDynamicObject provider. The provider's
 * GetLength value serves as a node's type, GetRank as its child count, Slice(i) as its i-th child,
 * and GetLabel as its text. Token names map to types through the lookup dictionary. Pattern
 * strings go through TreePatternParser with MatchNodeFactory to become MatchNode trees. The root's
 * GetSize picks which nodes a depth-first visit reports, and ParseCore then checks each of those
 * nodes against the whole pattern, optionally recording labelled nodes.
 */
using System;
using System.Collections;

internal sealed class TreePatternWizard
{
	public TreePatternWizard(IDynamicObject provider)
	{
		this.provider = provider;
	}

	public TreePatternWizard(IDynamicObject provider, IDictionary lookup)
	{
		this.provider = provider;
		this.lookup = lookup;
	}

	public TreePatternWizard(IDynamicObject provider, string[] tokenNames)
	{
		this.provider = provider;
		// Builds the name-to-type lookup from the token name array.
		this.lookup = TreePatternWizard.ComputeTokenTypes(tokenNames);
	}

	public TreePatternWizard(string[] tokenNames) : this(null, tokenNames)
	{
	}

	/// <summary>
	/// Names before index LayoutConstants.Four are skipped, and each later name maps to its own
	/// array index. A repeated name makes Hashtable.Add throw, and a null array yields an empty
	/// dictionary.
	/// </summary>
	public static IDictionary ComputeTokenTypes(string[] tokenNames)
	{
		IDictionary dictionary = new Hashtable();
		if (tokenNames == null)
		{
			return dictionary;
		}
		for (int i = LayoutConstants.Four; i < tokenNames.Length; i++)
		{
			string key = tokenNames[i];
			dictionary.Add(key, i);
		}
		return dictionary;
	}

	/// <summary>
	/// Returns 0 both when no lookup was given and when the name is not in it.
	/// </summary>
	public int GetTokenType(string tokenName)
	{
		if (this.lookup == null)
		{
			return 0;
		}
		object value = this.lookup[tokenName];
		if (value != null)
		{
			return (int)value;
		}
		return 0;
	}

	/// <summary>
	/// Groups every non-null node by its GetLength value, with each group's list in depth-first
	/// preorder.
	/// </summary>
	public IDictionary Index(object tree)
	{
		IDictionary dictionary = new Hashtable();
		this.IndexCore(tree, dictionary);
		return dictionary;
	}

	protected void IndexCore(object tree, IDictionary index)
	{
		if (tree == null)
		{
			return;
		}
		int key = this.provider.GetLength(tree);
		IList list = index[key] as IList;
		if (list == null)
		{
			list = new ArrayList();
			index[key] = list;
		}
		list.Add(tree);
		int childCount = this.provider.GetRank(tree);
		for (int i = 0; i < childCount; i++)
		{
			object child = this.provider.Slice(tree, i);
			this.IndexCore(child, index);
		}
	}

	/// <summary>
	/// Collects, in preorder, every node whose GetLength equals the given type.
	/// </summary>
	public IList Find(object tree, int tokenType)
	{
		IList list = new ArrayList();
		this.Visit(tree, tokenType, new TreePatternWizard.ListCollector(list));
		return list;
	}

	/// <summary>
	/// Returns null rather than an empty list when the pattern yields no node, an empty node, or an
	/// UnknownMatchNode at its root. Otherwise only nodes of the root's type are tried, and those
	/// that fully match are kept.
	/// </summary>
	public IList Find(object tree, string pattern)
	{
		IList list = new ArrayList();
		TreePatternParser parser = new TreePatternParser(new TokenReader(pattern), this, new TreePatternWizard.MatchNodeFactory());
		TreePatternWizard.MatchNode node = (TreePatternWizard.MatchNode)parser.ParsePattern();
		if (node == null || node.IsEmpty() || node.GetType() == typeof(TreePatternWizard.UnknownMatchNode))
		{
			return null;
		}
		int nodeType = node.GetSize();
		this.Visit(tree, nodeType, new TreePatternWizard.FilteredCollector(this, node, list));
		return list;
	}

	public static object FindFirst(object tree, int tokenType)
	{
		return null;
	}

	public static object FindFirst(object tree, string pattern)
	{
		return null;
	}

	public void Visit(object tree, int tokenType, TreePatternWizard.IVisitor visitor)
	{
		this.VisitCore(tree, null, 0, tokenType, visitor);
	}

	/// <summary>
	/// Calls the visitor on a node before descending into its children. The root is reported with a
	/// null parent and child index 0, and the labels argument is always null here.
	/// </summary>
	protected void VisitCore(object tree, object parent, int childIndex, int tokenType, TreePatternWizard.IVisitor visitor)
	{
		if (tree == null)
		{
			return;
		}
		if (this.provider.GetLength(tree) == tokenType)
		{
			visitor.Visit(tree, parent, childIndex, null);
		}
		int childCount = this.provider.GetRank(tree);
		for (int i = 0; i < childCount; i++)
		{
			object child = this.provider.Slice(tree, i);
			this.VisitCore(child, tree, i, tokenType, visitor);
		}
	}

	/// <summary>
	/// An unusable pattern returns without visiting anything. Matches reach the visitor together
	/// with the labels found during matching.
	/// </summary>
	public void Visit(object tree, string pattern, TreePatternWizard.IVisitor visitor)
	{
		TreePatternParser parser = new TreePatternParser(new TokenReader(pattern), this, new TreePatternWizard.MatchNodeFactory());
		TreePatternWizard.MatchNode node = (TreePatternWizard.MatchNode)parser.ParsePattern();
		if (node == null || node.IsEmpty() || node.GetType() == typeof(TreePatternWizard.UnknownMatchNode))
		{
			return;
		}
		int nodeType = node.GetSize();
		this.Visit(tree, nodeType, new TreePatternWizard.FilteredVisitor(this, node, visitor));
	}

	/// <summary>
	/// labels may be null. A pattern that parses to nothing makes ParseCore return false.
	/// </summary>
	public bool Parse(object tree, string pattern, IDictionary labels)
	{
		TreePatternParser parser = new TreePatternParser(new TokenReader(pattern), this, new TreePatternWizard.MatchNodeFactory());
		TreePatternWizard.MatchNode node = (TreePatternWizard.MatchNode)parser.ParsePattern();
		return this.ParseCore(tree, node, labels);
	}

	public bool Parse(object tree, string pattern)
	{
		return this.Parse(tree, pattern, null);
	}

	/// <summary>
	/// An UnknownMatchNode skips the type and text checks but still has to match the child count. A
	/// label is recorded before the children are checked, so a match that fails deeper can leave
	/// entries in labels. A node with 3 children never matches a pattern node with 2.
	/// </summary>
	private bool ParseCore(object tree, TreePatternWizard.MatchNode pattern, IDictionary labels)
	{
		if (tree == null || pattern == null)
		{
			return false;
		}
		if (pattern.GetType() != typeof(TreePatternWizard.UnknownMatchNode))
		{
			if (this.provider.GetLength(tree) != pattern.GetSize())
			{
				return false;
			}
			// The text is compared only for pattern nodes that carry a text argument. The
			// comparison uses the provider's GetLabel value.
			if (pattern.HasTextArg && !this.provider.GetLabel(tree).Equals(pattern.GetText()))
			{
				return false;
			}
		}
		if (pattern.Label != null && labels != null)
		{
			labels[pattern.Label] = tree;
		}
		int childCount = this.provider.GetRank(tree);
		int patternChildCount = pattern.GetChildCount();
		if (childCount != patternChildCount)
		{
			return false;
		}
		for (int i = 0; i < childCount; i++)
		{
			object child = this.provider.Slice(tree, i);
			TreePatternWizard.MatchNode childPattern = (TreePatternWizard.MatchNode)pattern.GetChild(i);
			if (!this.ParseCore(child, childPattern, labels))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Unlike the matching methods, this passes the provider itself as the node factory, so the
	/// parsed pattern becomes an ordinary tree rather than MatchNodes.
	/// </summary>
	public object Create(string pattern)
	{
		TreePatternParser parser = new TreePatternParser(new TokenReader(pattern), this, this.provider);
		return parser.ParsePattern();
	}

	public static bool AreEqual(object first, object second, IDynamicObject provider)
	{
		return TreePatternWizard.AreEqualCore(first, second, provider);
	}

	public bool AreEqual(object first, object second)
	{
		return TreePatternWizard.AreEqualCore(first, second, this.provider);
	}

	/// <summary>
	/// Returns false when either side is null, including when both are. Otherwise the two nodes
	/// must match on type, label text and child count, and then every child pair must match
	/// recursively.
	/// </summary>
	protected static bool AreEqualCore(object first, object second, IDynamicObject provider)
	{
		if (first == null || second == null)
		{
			return false;
		}
		if (provider.GetLength(first) != provider.GetLength(second))
		{
			return false;
		}
		if (!provider.GetLabel(first).Equals(provider.GetLabel(second)))
		{
			return false;
		}
		int firstChildCount = provider.GetRank(first);
		int secondChildCount = provider.GetRank(second);
		if (firstChildCount != secondChildCount)
		{
			return false;
		}
		for (int i = 0; i < firstChildCount; i++)
		{
			object firstChild = provider.Slice(first, i);
			object secondChild = provider.Slice(second, i);
			if (!TreePatternWizard.AreEqualCore(firstChild, secondChild, provider))
			{
				return false;
			}
		}
		return true;
	}

	protected IDynamicObject provider;

	protected IDictionary lookup;

	/// <summary>
	/// Adds a visited node to the results only when the whole pattern matches it, without recording
	/// labels.
	/// </summary>
	private sealed class FilteredCollector : TreePatternWizard.IVisitor
	{
		public FilteredCollector(TreePatternWizard owner, TreePatternWizard.MatchNode pattern, IList results)
		{
			this.owner = owner;
			this.pattern = pattern;
			this.results = results;
		}

		public void Visit(object node, object parent, int childIndex, IDictionary labels)
		{
			if (this.owner.ParseCore(node, this.pattern, null))
			{
				this.results.Add(node);
			}
		}

		private TreePatternWizard owner;

		private TreePatternWizard.MatchNode pattern;

		private IList results;
	}

	/// <summary>
	/// Makes the parser wrap every token in a MatchNode, which is what the casts in the pattern
	/// methods need.
	/// </summary>
	private sealed class MatchNodeFactory : DefaultProvider
	{
		public override object CreateNode(IRegion token)
		{
			return new TreePatternWizard.MatchNode(token);
		}
	}

	private sealed class FilteredVisitor : TreePatternWizard.IVisitor
	{
		public FilteredVisitor(TreePatternWizard owner, TreePatternWizard.MatchNode pattern, TreePatternWizard.IVisitor visitor)
		{
			this.owner = owner;
			this.pattern = pattern;
			this.visitor = visitor;
		}

		/// <summary>
		/// The same labels table is cleared before each candidate and passed to the visitor on a
		/// match. A visitor must copy it to keep the entries past its own call.
		/// </summary>
		public void Visit(object node, object parent, int childIndex, IDictionary labels)
		{
			this.labels.Clear();
			if (this.owner.ParseCore(node, this.pattern, this.labels))
			{
				this.visitor.Visit(node, parent, childIndex, this.labels);
			}
		}

		private Hashtable labels = new Hashtable();

		private TreePatternWizard owner;

		private TreePatternWizard.MatchNode pattern;

		private TreePatternWizard.IVisitor visitor;
	}

	/// <summary>
	/// As a pattern node it matches any node type and text, as ParseCore shows, but it is rejected
	/// when it is the root of Find or Visit patterns.
	/// </summary>
	internal sealed class UnknownMatchNode : TreePatternWizard.MatchNode
	{
		public UnknownMatchNode(IRegion token) : base(token)
		{
		}
	}

	private sealed class ListCollector : TreePatternWizard.CollectorBase
	{
		public ListCollector(IList list)
		{
			this.list = list;
		}

		public override void Visit(object node)
		{
			this.list.Add(node);
		}

		private IList list;
	}

	/// <summary>
	/// Label names the node for the labels dictionary, and HasTextArg makes ParseCore compare text.
	/// ToString puts the label in front of the base text when a label is set.
	/// </summary>
	internal class MatchNode : WrapperNode
	{
		public MatchNode(IRegion token) : base(token)
		{
		}

		public override string ToString()
		{
			if (this.Label != null)
			{
				return StringTable.GetString(1522929370) + this.Label + StringTable.GetString(1522931419) + base.ToString();
			}
			return base.ToString();
		}

		public string Label;

		public bool HasTextArg;
	}

	/// <summary>
	/// Turns the four-argument visitor call into a one-argument call that takes only the node,
	/// dropping parent, index and labels.
	/// </summary>
	public abstract class CollectorBase : TreePatternWizard.IVisitor
	{
		protected CollectorBase()
		{
		}

		public void Visit(object node, object parent, int childIndex, IDictionary labels)
		{
			this.Visit(node);
		}

		public abstract void Visit(object node);
	}

	public interface IVisitor
	{
		void Visit(object node, object parent, int childIndex, IDictionary labels);
	}
}
