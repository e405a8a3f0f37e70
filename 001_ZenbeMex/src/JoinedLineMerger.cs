/*
 * Joins the two topmost TypeTagNode elements of each FrameLine into one. Elements are sorted by
 * top, and a line is changed only when it has at least two such nodes, the first holds exactly one
 * paragraph, and that paragraph's runs pass the single-element check. The second node is removed.
 * The first is replaced by a new node built from the second's paragraphs, with the second's
 * leading paragraph merged into the first's paragraph. The boundary runs are fused through the
 * layout sink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

internal sealed class JoinedLineMerger : IAppendable
{
	private readonly IRangeCollection ranges;

	private readonly ILayoutSink sink;

	public JoinedLineMerger(IRangeCollection ranges, ILayoutSink sink)
	{
		this.ranges = ranges;
		this.sink = sink;
	}

	public void Append()
	{
		foreach (FrameLine item in ranges.GetShapes())
		{
			TypeTagNode[] elements = item.GetElements().OfType<TypeTagNode>().OrderBy((TypeTagNode c) => c.GetTop())
				.ToArray();
			if (elements.Length < 2)
			{
				continue;
			}
			TypeTagNode first = elements[0];
			Paragraph2[] firstParagraphs = first.GetParagraphGroup().GetItems().ToArray();
			if (firstParagraphs.Length != 1)
			{
				continue;
			}
			Paragraph2 paragraph = firstParagraphs[0];
			// Skips the line when more than one run sequence has a last run whose element count is
			// not 1. Counts 1,2,3 give two mismatches, so the line is skipped; counts 1,1,2 give
			// one, so it proceeds.
			if (paragraph.GetRuns().Count((RunSequence l) => l.GetLastRun().GetElements().Count() != 1) > 1)
			{
				continue;
			}
			TypeTagNode second = elements[1];
			item.RemoveElement(second);
			Paragraph2[] secondParagraphs = second.GetParagraphGroup().GetItems().ToArray();
			// Index 0 needs the second node to have at least one paragraph. Only that paragraph is
			// merged, and the rest keep their order.
			secondParagraphs[0] = MergeParagraphs(paragraph, secondParagraphs[0]);
			TypeTagNode merged = new TypeTagNode(new ParagraphBoundsGroup(secondParagraphs));
			item.ReplaceElement(first, merged);
		}
	}

	/// <summary>
	/// Returns one input unchanged when it has runs and the other has none.
	/// </summary>
	private Paragraph2 MergeParagraphs(Paragraph2 first, Paragraph2 second)
	{
		if (first.GetRuns().Count > 0 && second.GetRuns().Count == 0)
		{
			return first;
		}
		if (first.GetRuns().Count == 0 && second.GetRuns().Count > 0)
		{
			return second;
		}
		List<LayoutElement2> list = new List<LayoutElement2>();
		// The new paragraph holds the first's children, then the fused run, then the second's
		// children.
		list.AddRange(first.GetChildren());
		RunSequence l = MergeRuns(first.GetRuns().Last(), second.GetRuns().First());
		list.Add(l);
		list.AddRange(second.GetChildren());
		return new Paragraph2(list);
	}

	private RunSequence MergeRuns(RunSequence first, RunSequence second)
	{
		// Begin starts a fresh sink pass. The first run is added with false and the second with
		// true, and only the second call's result becomes the new sequence's single run.
		sink.Begin();
		sink.AddRun(first.GetLastRun(), false, 0f);
		RunFormatting item = sink.AddRun(second.GetFirstRun(), true, 0f);
		return new RunSequence(new RunFormatting[1] { item });
	}
}
