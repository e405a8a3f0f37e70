/*
 * Converts Word comment nodes into HTML, and lists or removes comments, optionally filtered by
 * author. Conversion state lives in a static map keyed by the output DOM's instance id. The first
 * ConvertCommentNode call for a DOM builds a basement document and stores it. GetRoot and
 * GetOrAddIndex read that entry, so that call must already have run for the same DOM. Every access
 * to the map takes the same lock.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;

internal static partial class CommentHelper
{
	private sealed partial class ContextEntry
	{
		/// <summary>
		/// Root of the basement document built for one output DOM; GetRoot returns it.
		/// </summary>
		private readonly ElementNode4 root;

		/// <summary>
		/// Maps a caller key to the index first assigned to it.
		/// </summary>
		private readonly Dictionary<int, ushort> indices;

		/// <summary>
		/// Starts at 0, so the first index handed out is 1.
		/// </summary>
		private ushort lastIndex;

		internal ContextEntry(ElementNode4 root)
		{
			this.indices = new Dictionary<int, ushort>();
			this.lastIndex = 0;
			this.root = root;
		}
	}

	private static readonly Dictionary<Guid, ContextEntry> contexts = new Dictionary<Guid, ContextEntry>();

	private static readonly object syncRoot = new object();

	/// <summary>
	/// A repeated key returns its stored index, and a new key gets the last index plus 1; for
	/// example, keys 7, 3, 7 give 1, 2, 1. With no context for the DOM, the dictionary lookup
	/// throws KeyNotFoundException.
	/// </summary>
	private static ushort GetOrAddIndex(HtmlDom2 dom, int key)
	{
		lock (syncRoot)
		{
			Guid id = dom.GetInstanceId();
			ContextEntry entry = contexts[id];
			if (entry.Indices().ContainsKey(key))
			{
				return entry.Indices()[key];
			}
			ushort index = (ushort)(entry.LastIndex() + 1);
			entry.SetLastIndex(index);
			entry.Indices().Add(key, index);
			return index;
		}
	}

	private static ElementNode4 GetRoot(HtmlDom2 dom)
	{
		lock (syncRoot)
		{
			Guid id = dom.GetInstanceId();
			return contexts[id].Root();
		}
	}

	internal static Node ConvertCommentNode(Node inputNode, ElementNode4 basementElement, StyleSheet outputStylesheet)
	{
		if (inputNode == null)
		{
			throw new ArgumentNullException("inputNode", "Internal error - Input element cannot be NULL");
		}
		if (basementElement == null)
		{
			throw new ArgumentNullException("basementElement", "Internal error - Destination HTML element is NULL");
		}
		if (outputStylesheet == null)
		{
			throw new ArgumentNullException("outputStylesheet", "Internal error - Destination stylesheet is NULL");
		}
		// The check and the add share one lock, so two threads cannot both create a context for
		// the same DOM; the conversion below runs outside the lock.
		lock (syncRoot)
		{
			Guid key = basementElement.OwnerDom().GetInstanceId();
			if (!contexts.ContainsKey(key))
			{
				DivElement2 basementDocument = CreateBasementDocument(inputNode.Document, (ElementNode4)basementElement.OwnerDom().GetBody(), outputStylesheet);
				contexts.Add(key, new ContextEntry(basementDocument));
			}
		}
		switch (inputNode.NodeType)
		{
		case NodeType.Comment:
			ConvertComment((Comment)inputNode, basementElement, outputStylesheet);
			break;
		case NodeType.CommentRangeStart:
			ConvertCommentRangeStart((CommentRangeStart)inputNode, basementElement);
			break;
		case NodeType.CommentRangeEnd:
			ConvertCommentRangeEnd((CommentRangeEnd)inputNode, basementElement, outputStylesheet);
			break;
		default:
			throw new ArgumentException($"Word document node should be of type 'Comment', 'CommentRangeStart', or 'CommentRangeEnd', but not of type '{inputNode.NodeType}'; the same about type of argument, which is '{inputNode.GetType().FullName}'");
		}
		// Returns the next sibling so the caller can continue walking the input tree after this
		// node.
		return inputNode.NextSibling;
	}

	internal static List<Comment> GetDocumentComments(Document document)
	{
		// An empty author turns off filtering, so every comment in the document is returned.
		return GetDocumentCommentsByAuthor(document, string.Empty);
	}

	internal static List<Comment> GetDocumentCommentsByAuthor(Document document, string author)
	{
		NodeCollection childNodes = document.GetChildNodes(NodeType.Comment, isDeep: true);
		return FilterByAuthor(childNodes, author);
	}

	internal static List<Comment> GetSectionComments(Section section)
	{
		return GetSectionCommentsByAuthor(section, string.Empty);
	}

	internal static List<Comment> GetSectionCommentsByAuthor(Section section, string author)
	{
		NodeCollection childNodes = section.GetChildNodes(NodeType.Comment, isDeep: true);
		return FilterByAuthor(childNodes, author);
	}

	private static List<Comment> FilterByAuthor(NodeCollection nodes, string author)
	{
		// A null or empty collection gives a new empty list, not null.
		if (nodes == null || nodes.Count <= 0)
		{
			return new List<Comment>();
		}
		List<Comment> list = new List<Comment>(nodes.Count);
		foreach (Comment item in nodes)
		{
			// A null or empty author matches every comment; otherwise the author must match
			// exactly, case included.
			if (string.IsNullOrEmpty(author) || item.Author == author)
			{
				list.Add(item);
			}
		}
		return list;
	}

	internal static void RemoveAllComments(Document document)
	{
		document.GetChildNodes(NodeType.Comment, isDeep: true).Clear();
	}

	internal static void RemoveCommentsByAuthor(Document document, string author)
	{
		NodeCollection childNodes = document.GetChildNodes(NodeType.Comment, isDeep: true);
		// Walks backwards so that removing a comment does not shift the indices still to visit.
		// Unlike FilterByAuthor, an empty author here matches only comments whose author is empty.
		for (int num = childNodes.Count - 1; num >= 0; num--)
		{
			Comment comment = (Comment)childNodes[num];
			if (comment.Author == author)
			{
				comment.Remove();
			}
		}
	}

	internal static void RemoveAllSectionComments(Section section)
	{
		section.GetChildNodes(NodeType.Comment, isDeep: true).Clear();
	}

	internal static void RemoveSectionCommentsByAuthor(Section section, string author)
	{
		NodeCollection childNodes = section.GetChildNodes(NodeType.Comment, isDeep: true);
		for (int num = childNodes.Count - 1; num >= 0; num--)
		{
			Comment comment = (Comment)childNodes[num];
			if (comment.Author == author)
			{
				comment.Remove();
			}
		}
	}
}
