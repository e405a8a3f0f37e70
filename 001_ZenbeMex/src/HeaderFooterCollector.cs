/*
 * Moves pending nodes found in section headers and footers into new containers. For each header or
 * footer of each section, CollectPending visits element contexts, descending into the lines of
 * text line groupers, and Visit records every PendingNode it meets. Each recorded node is then
 * detached from its current parent and appended to a container created from the section's item
 * view for that header or footer type.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal sealed partial class HeaderFooterCollector : NodeVisitor5, IHeaderFooterVisitor
{
	private readonly LinkedDocument document;

	private readonly List<PendingNode> pendingNodes;

	public HeaderFooterCollector(LinkedDocument document)
	{
		this.document = document;
		pendingNodes = new List<PendingNode>();
	}

	public void LinkHeadersFooters(IEnumerable<SectionItem> sections)
	{
		foreach (SectionItem section in sections)
		{
			foreach (KeyValuePair<HeaderFooterType, HeaderFooterBody> entry in section.GetHeadersFooters())
			{
				HeaderFooterType key = entry.Key;
				IReadOnlyList<LayoutElement> elements = entry.Value.GetElements();
				// The list is shared by every header and footer, so it is emptied before each one
				// is collected.
				pendingNodes.Clear();
				CollectPending(elements);
				if (pendingNodes.Count <= 0)
				{
					continue;
				}
				ItemView view = GetItemView(section, key);
				for (int i = 0; i < pendingNodes.Count; i++)
				{
					PendingNode node = pendingNodes[i];
					ItemContainer container = CreateContainer(view, key, node);
					node.ParentContainer()?.RemoveNode(node);
					container.AppendNode(node);
				}
			}
		}
	}

	public override void Visit(PendingNode node)
	{
		pendingNodes.Add(node);
		base.Visit(node);
	}

	private void CollectPending(IReadOnlyList<LayoutElement> elements)
	{
		foreach (LayoutElement element in elements)
		{
			if (element.GetContext() == null)
			{
				continue;
			}
			TextLineGrouper grouper = element as TextLineGrouper;
			if (grouper != null)
			{
				foreach (Item line in grouper.GetLines())
				{
					IReadOnlyList<LayoutElement> lineElements = line.GetElements();
					CollectPending(lineElements);
				}
			}
			else
			{
				element.GetContext().Accept(this);
			}
		}
	}
}
