/*
 * Turns document revision groups into Comment nodes and inserts them beside their anchor nodes
 * while the element enumerator walks the document. The constructor builds all comments up front,
 * in group order, and files each under its anchor in either the leading or the trailing map.
 * MoveCommentsToAnchor later removes a map entry and inserts its comments at the cursor. One
 * field-visibility stack is shared across all groups, so field nesting carries from one group to
 * the next.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using ZenbeMex.Notes;

internal sealed partial class RevisionCommentBuilder
{
	private readonly ElementEnumerator source;

	private readonly Dictionary<Comment, RevisionGroup> commentGroups = new Dictionary<Comment, RevisionGroup>();

	/// <summary>
	/// Lists keep group order. MoveCommentsToAnchor removes an entry when it inserts it, so each
	/// list is placed at most once.
	/// </summary>
	private readonly Dictionary<Node, List<Node>> leadingComments = new Dictionary<Node, List<Node>>();

	private readonly Dictionary<Node, List<Node>> trailingComments = new Dictionary<Node, List<Node>>();

	private RevisionCommentBuilder(ElementEnumerator elementEnumerator)
	{
		source = elementEnumerator;
		Stack<bool> stack = new Stack<bool>();
		// The base true entry shows content outside any field; UpdateFieldState never pops below
		// it.
		stack.Push(true);
		for (int i = 0; i < source.SourceDocument.Revisions.Groups.Count; i++)
		{
			RevisionGroup revisionGroup = source.SourceDocument.Revisions.Groups[i];
			bool isTrailing;
			Comment comment = CreateComment(revisionGroup, stack, out isTrailing);
			if (comment != null)
			{
				commentGroups[comment] = revisionGroup;
				Node key = GetAnchorNode(revisionGroup);
				Dictionary<Node, List<Node>> dictionary = (isTrailing ? trailingComments : leadingComments);
				if (!dictionary.TryGetValue(key, out var value))
				{
					value = (dictionary[key] = new List<Node>());
				}
				value.Add(comment);
			}
		}
	}

	public static RevisionCommentBuilder TryCreate(ElementEnumerator elementEnumerator)
	{
		if (!elementEnumerator.SourceDocument.HasRevisions || elementEnumerator.Options.asqq().bnmu() == ShowInBalloons.None)
		{
			return null;
		}
		return new RevisionCommentBuilder(elementEnumerator);
	}

	public void MoveCommentsToAnchor(bool atEnd)
	{
		NodeCursor cursor = source.GetCurrentCursor();
		bool flag = !(cursor.GetNode() is IParagraphHost);
		if (flag && atEnd)
		{
			return;
		}
		if (!flag && cursor.IsAtEnd())
		{
			return;
		}
		// A cursor not at its end uses the leading map when atEnd is false or the node is not a
		// paragraph host; otherwise the trailing map is used. Example: a paragraph host not at its
		// end takes leading for atEnd false and trailing for atEnd true.
		bool flag2 = !cursor.IsAtEnd() && (!atEnd || flag);
		Dictionary<Node, List<Node>> dictionary = (flag2 ? leadingComments : trailingComments);
		if (!dictionary.ContainsKey(cursor.GetNode()))
		{
			return;
		}
		List<Node> list = dictionary[cursor.GetNode()];
		dictionary.Remove(cursor.GetNode());
		Node node = cursor.GetNode();
		bool useNewChildren = flag2;
		bool isAncestor = flag;
		foreach (Comment item in list)
		{
			source.NodeHelper.dclf(item, node, useNewChildren, isAncestor);
			node = item;
			// The first comment is placed relative to the cursor node with the computed flags;
			// each later one is placed after the previous comment with both flags false.
			useNewChildren = false;
			isAncestor = false;
		}
		// Only the paragraph-host leading case and the non-host trailing case get past these
		// returns to the dhra reset.
		if (flag2 && flag)
		{
			return;
		}
		if (atEnd)
		{
			return;
		}
		source.dhra = source.CursorSnapshot.dnkf();
		source.dhra.dnkd(true);
	}

	internal void ApplyCommentFormatting(BreakNode breakNode)
	{
		Comment comment = (Comment)source.GetCurrentCursor().GetNode();
		RevisionGroup revisionGroup = euno(comment);
		if (revisionGroup == null)
		{
			return;
		}
		breakNode.cxni(true);
		if (revisionGroup.fhvj() == null)
		{
			return;
		}
		switch (revisionGroup.fhve().NodeType)
		{
		case NodeType.Document:
		case NodeType.Section:
			breakNode.cxnn(true);
			return;
		case NodeType.Paragraph:
			break;
		default:
			return;
		}
		// Uses the same bit 0 of fhvo() that CreateComment uses for isTrailing. With fhvn() false,
		// fhvo() = 6 gives cxnn(true) and fhvo() = 7 gives cxnn(false).
		int num = revisionGroup.fhvo();
		breakNode.cxnn(!revisionGroup.fhvn() && (num & 1) == 0);
	}

	internal BorderEntry GetRevisionAuthor(Comment comment)
	{
		return euno(comment).fhvk();
	}

	private bool ShouldShowInBalloon(RevisionGroup group)
	{
		bool result;
		switch (source.Options.asqq().bnmu())
		{
		case ShowInBalloons.Format:
			result = group.fhvj() != null;
			break;
		case ShowInBalloons.FormatAndDelete:
			result = group.fhvj() != null || group.fhvi() != null || (group.fhvh() != null && group.fhvh().adpe() == FieldMarkerType.Deletion);
			break;
		case ShowInBalloons.None:
			result = false;
			break;
		default:
			result = false;
			break;
		}
		return result;
	}

	/// <summary>
	/// fhvh() takes precedence over fhvi(). Groups with neither get one run of group.Text, and only
	/// that path sets isTrailing. A comment left with no children becomes null, so a group whose
	/// content was all filtered out produces nothing.
	/// </summary>
	private Comment CreateComment(RevisionGroup group, Stack<bool> fieldStack, out bool isTrailing)
	{
		isTrailing = false;
		if (!ShouldShowInBalloon(group))
		{
			return null;
		}
		Comment comment = new Comment(source.SourceDocument);
		if (group.fhvh() != null)
		{
			AppendRevisionContent(group, fieldStack, comment);
		}
		else if (group.fhvi() != null)
		{
			if (group.fhvi().dwnj() != BindingState.Removed)
			{
				AppendRevisionContent(group, fieldStack, comment);
			}
			else
			{
				comment.AppendChild(new Paragraph(source.SourceDocument));
			}
		}
		else
		{
			comment.AppendChild(new Paragraph(source.SourceDocument));
			comment.FirstParagraph.AppendChild(new Run(source.SourceDocument, group.Text));
			int num = group.fhvo();
			isTrailing = (num & 1) != 0;
		}
		if (comment.FirstChild == null)
		{
			comment = null;
		}
		return comment;
	}

	private void AppendRevisionContent(RevisionGroup group, Stack<bool> fieldStack, Comment comment)
	{
		Paragraph lastParagraph = comment.LastParagraph;
		Paragraph paragraph = new Paragraph(source.SourceDocument);
		// For a comment with no paragraph yet, inline nodes are deep-cloned into a pending
		// paragraph until a Paragraph node arrives; its shallow clone is appended and takes the
		// pending nodes. For [Run A, Run B, Paragraph P, Run C], P's clone holds A and B, and C
		// goes into a new paragraph appended after the loop.
		foreach (Node item in group.fhvf())
		{
			if (UpdateFieldState(item, fieldStack) || !fieldStack.Peek())
			{
				continue;
			}
			Footnote footnote = (Footnote)item.GetAncestor(NodeType.Footnote);
			if (footnote != null && footnote.IsDeleteRevision)
			{
				continue;
			}
			Node node;
			if (item.fhgj() == NodeKind8.Inline)
			{
				if (lastParagraph == null)
				{
					lastParagraph = paragraph;
				}
				node = item;
				// A floating shape becomes a run of the dcjs() text, and a special char inside a
				// footnote becomes the whole footnote.
				if (item.NodeType == NodeType.Shape && !((Shape)item).IsInline)
				{
					node = new Run(item.Document, LookupTables2.dcjs());
				}
				else if (item.NodeType == NodeType.SpecialChar && footnote != null)
				{
					node = footnote;
				}
				Node child = node.Clone(isCloneChildren: true);
				ConfigureLayoutOptions((PropertyCollection)((IParagraphHost)child).GetRuns());
				lastParagraph.AppendChild(child);
				continue;
			}
			NodeType nodeType = item.NodeType;
			if (nodeType == NodeType.Paragraph)
			{
				node = item;
				Paragraph paragraph2 = (Paragraph)((Paragraph)node).Clone(isCloneChildren: false);
				ConfigureLayoutOptions((PropertyCollection)paragraph2.fhlv());
				comment.AppendChild(paragraph2);
				while (paragraph.HasChildNodes)
				{
					paragraph2.AppendChild(paragraph.FirstChild);
				}
				lastParagraph = null;
			}
		}
		if (!paragraph.HasChildNodes)
		{
			return;
		}
		comment.AppendChild(new Paragraph(source.SourceDocument));
		while (paragraph.HasChildNodes)
		{
			comment.LastParagraph.AppendChild(paragraph.FirstChild);
		}
	}

	/// <summary>
	/// Returns true for every field marker so the caller drops it. FieldStart pushes false to hide
	/// field code. FieldSeparator swaps that for a copy of the enclosing value, so a result shows
	/// only where its parent context shows. FieldEnd pops. The Count &gt; 1 checks keep the base
	/// entry when markers are unbalanced.
	/// </summary>
	private static bool UpdateFieldState(Node node, Stack<bool> fieldStack)
	{
		bool result = true;
		switch (node.NodeType)
		{
		case NodeType.FieldStart:
			fieldStack.Push(item: false);
			break;
		case NodeType.FieldSeparator:
			if (fieldStack.Count > 1)
			{
				fieldStack.Pop();
				bool item = fieldStack.Peek();
				fieldStack.Push(item);
			}
			break;
		case NodeType.FieldEnd:
			if (fieldStack.Count > 1)
			{
				fieldStack.Pop();
			}
			break;
		default:
			result = false;
			break;
		}
		return result;
	}

	/// <summary>
	/// Calls bedi with five fixed keys, both on cloned inline nodes' runs and on paragraph clones'
	/// fhlv().
	/// </summary>
	internal static void ConfigureLayoutOptions(PropertyCollection properties)
	{
		properties.bedi(12);
		properties.bedi(10010);
		properties.bedi(14);
		properties.bedi(15);
		properties.bedi(13);
	}

	/// <summary>
	/// Document and Section anchors move to the first child of the first section's body or the
	/// section's body. A paragraph anchor moves to fhmr() only when fhvn() is true and fhmr() is
	/// not null.
	/// </summary>
	private static Node GetAnchorNode(RevisionGroup group)
	{
		Node node = group.fhve();
		switch (node.NodeType)
		{
		case NodeType.Document:
			node = ((Document)node).FirstSection.Body.FirstChild;
			break;
		case NodeType.Section:
			node = ((Section)node).Body.FirstChild;
			break;
		case NodeType.Paragraph:
			if (group.fhvn())
			{
				Node node2 = ((Paragraph)node).fhmr();
				if (node2 != null)
				{
					node = node2;
				}
			}
			break;
		}
		return node;
	}
}
