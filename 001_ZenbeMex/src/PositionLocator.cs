/*
 * Maps a ParagraphContext to a document node and a character offset within it. Locate caches the
 * context and rebuilds a node-to-position table and the node lists when bjur changes. It then
 * derives a character position from that table and walks the parallel mNodes and mLengths lists to
 * find the node that holds it. Callers read the result through GetCurrentNode and GetOffset after
 * calling Locate.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Math;

internal sealed class PositionLocator
{
	internal void Locate(ParagraphContext context, Paragraph paragraph)
	{
		// Passing the same context again keeps the previous result.
		if (mContext == context)
			return;

		bool resetPositions = mContext == null || mContext.bjur() != context.bjur();

		mContext = context;
		mParagraph = paragraph;

		if (resetPositions)
			ResetPositions();

		int position = 0;

		for (LayoutNode11 cur = context.bdbs(); cur != null; cur = (LayoutNode11)cur.dicj())
		{
			// The indexer requires each node visited here to be a key in mPositions until a usable
			// start is found.
			int start = mPositions[cur];
			if (!IndexHelper<LayoutNode11>.duhc(start))
			{
				position = start + cur.fkvx;
				break;
			}
		}

		mCurrent = null;
		mOffset = 0;

		int passed = 0;
		int count = mNodes.Count;

		for (int i = 0; i < count; i++)
		{
			int length = mLengths[i];

			// For example, lengths 3 and 4 with position 5 give the second node at offset 2.
			// Position 3 gives the first node with offset -1, which marks a position exactly at
			// that node's end. A position past the total leaves a null node and offset 0.
			if (passed + length < position)
				passed += length;
			else
			{
				mCurrent = mNodes[i];
				mOffset = position - passed;

				if (mOffset != length)
					break;

				mOffset = -1;
				return;
			}
		}
	}

	internal Node GetCurrentNode()
	{
		return mCurrent;
	}

	internal int GetOffset()
	{
		return mOffset;
	}

	private void ResetPositions()
	{
		NodeCursor2 cursor = mContext.azwk().cxiv().bqan();
		List<Node> paragraphs = new List<Node>();

		cursor.bpzy((IVersionedValue)mContext.bdbl().dngd());

		ParagraphFormatter first = (ParagraphFormatter)cursor.bpzz();
		paragraphs.Insert(0, first.GetParagraph());

		// Paragraphs are inserted at the front, so the list ends up in the reverse of the bqad
		// order, and the loop stops early at a formatter whose faro is false.
		while (cursor.bqad())
		{
			LayoutNode11 node = (LayoutNode11)cursor.bpzz();
			ParagraphFormatter formatter = node as ParagraphFormatter;

			if (formatter != null && NodeTypes.adzt(formatter.StyleCode))
			{
				if (!node.faro())
				{
					cursor.bqac();
					break;
				}

				paragraphs.Insert(0, formatter.GetParagraph());
			}
		}

		if (cursor.bqai())
			cursor.bqae();

		int position = 0;
		mPositions = new Dictionary<LayoutNode11, int>();

		// Each node's start is recorded before its own length is added, and the loop ends after
		// recording first or when bqac cannot move.
		do
		{
			LayoutNode11 node = (LayoutNode11)cursor.bpzz();
			mPositions.Add(node, position);

			if (!(node is ParagraphFormatter) || NodeTypes.adzl(node.fkvs))
			{
				if (!node.faql() && !(node is ObjectMeasurer))
					position += node is ExtentItem ? node.fkvu.Length : node.fkvx;
			}
		}
		while (!Equals(cursor.bpzz(), first) && cursor.bqac());

		mNodes = new List<Node>();
		mLengths = new List<int>();

		foreach (Node paragraph in paragraphs)
			CollectNodes((Paragraph)paragraph);
	}

	private void CollectNodes(Paragraph paragraph)
	{
		NodeCursor cursor = new NodeCursor(paragraph);

		while (cursor.bhvd(paragraph, true, true, false, false, false))
		{
			Node node = cursor.GetNode();
			int length = GetNodeLength(node);

			if (length >= 0)
			{
				NodeType nodeType = node.NodeType;
				// Shapes, group shapes and math each count as one entry, so the cursor skips past
				// their children.
				if (nodeType == NodeType.GroupShape || nodeType == NodeType.Shape || nodeType == NodeType.OfficeMath)
					cursor.MoveToEnd();

				// Zero-length nodes are not stored, so Locate never lands on one.
				if (length > 0)
				{
					mNodes.Add(node);
					mLengths.Add(length);
				}
			}
		}
	}

	private static int GetNodeLength(Node node)
	{
		switch (node.NodeType)
		{
			case NodeType.Run:
				return node.fcve();
			case NodeType.GroupShape:
			case NodeType.Shape:
			case NodeType.Footnote:
			case NodeType.FieldStart:
			case NodeType.FieldSeparator:
			case NodeType.FieldEnd:
			case NodeType.FormField:
			case NodeType.SpecialChar:
				return 1;
			case NodeType.OfficeMath:
				return ElementEnumerator.CountMathChildren((OfficeMath)node);
			case NodeType.BookmarkStart:
			case NodeType.BookmarkEnd:
			case NodeType.EditableRangeStart:
			case NodeType.EditableRangeEnd:
			case NodeType.MoveFromRangeStart:
			case NodeType.MoveFromRangeEnd:
			case NodeType.MoveToRangeStart:
			case NodeType.MoveToRangeEnd:
			case NodeType.Comment:
			case NodeType.SmartTag:
			case NodeType.StructuredDocumentTag:
			case NodeType.CommentRangeStart:
			case NodeType.CommentRangeEnd:
			case NodeType.System:
				return -1;
			case NodeType.Any:
			case NodeType.Document:
			case NodeType.Section:
			case NodeType.Body:
			case NodeType.HeaderFooter:
			case NodeType.Table:
			case NodeType.Row:
			case NodeType.Cell:
			case NodeType.Paragraph:
			case NodeType.Null:
				// Container node types throw, so only inline-level nodes may be passed in.
				throw new InvalidOperationException();
			default:
				return -1;
		}
	}

	private Node mCurrent;
	private int mOffset;
	private ParagraphContext mContext;
	private Paragraph mParagraph;
	private Dictionary<LayoutNode11, int> mPositions;
	private List<Node> mNodes;
	private List<int> mLengths;
}
