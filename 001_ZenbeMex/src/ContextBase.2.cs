/*
 * Takes a new range of run-property locators, replaces the stored list with it, and reprocesses
 * the ones that the subclass's KeepNode rejects. Each rejected node's render copy is pushed
 * through four passes in a fixed order, and each pass gets the previous pass's output through the
 * results provider. The resulting groups become tag nodes that are attached back to the node.
 */
using System.Collections.Generic;
using System.Linq;

internal abstract partial class ContextBase : IRangeAppender
{
	private readonly IResultsProvider resultsProvider;

	private readonly IReadOnlyList<IChildCollection> passes;

	private IReadOnlyList<RunPropertyLocator> nodes;

	protected abstract bool KeepNode(ColumnGroup group, int index);

	public ContextBase(IResultsProvider resultsProvider)
	{
		this.resultsProvider = resultsProvider;
		passes = new List<IChildCollection> { new hmq(), new ColumnLayoutSplitter(), new ConditionalPass(), new TableRowGrouper() };
	}

	protected IReadOnlyList<RunPropertyLocator> Nodes()
	{
		return nodes;
	}

	private void SetNodes(IReadOnlyList<RunPropertyLocator> value)
	{
		nodes = value;
	}

	public void AppendRange(IEnumerable<RunPropertyLocator> items)
	{
		List<RunPropertyLocator> pending = new List<RunPropertyLocator>();
		SetNodes(items.ToList());
		for (int i = 0; i < Nodes().Count; i++)
		{
			RunPropertyLocator node = Nodes()[i];
			List<Paragraph2> paragraphs = node.GetMatchingItems().ToList();
			// Only nodes with exactly one matching paragraph are tested, and nodes with none or
			// several are left alone. The index passed to KeepNode is the node's position in
			// Nodes().
			if (paragraphs.Count == 1)
			{
				ColumnGroup group = paragraphs[0].FirstSection();
				if (!KeepNode(group, i))
				{
					pending.Add(node);
				}
			}
		}
		foreach (RunPropertyLocator node in pending)
		{
			IReadOnlyCollection<ParagraphBoundsGroup> groups = new List<ParagraphBoundsGroup> { node.CopyForRender().zjw() };
			foreach (IChildCollection pass in passes)
			{
				groups = resultsProvider.bpbx(groups, pass);
			}
			List<TypeTagNode> tags = groups.Select(ToTypeTagNode).ToList();
			node.zjx()?.ehvo(node, tags);
			for (int j = 0; j < tags.Count; j++)
			{
				TypeTagNode tag = tags[j];
				tag.zjv(node.zjx());
				tag.zjv(node.zjy());
			}
		}
	}
}
