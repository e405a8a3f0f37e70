using System;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Markup;
using ZenbeMex.Replacing;

/// <summary>
/// Find and replace engine.
/// </summary>
internal sealed partial class FindReplacer
{
	private static readonly char[] nonSafeRegexReplaceCharacters = new[]
	{
		'\u0001', '\u0002', '\u0003', '\u0004', '\u0007', '\u000C', '\r', '\u0013', '\u0014', '\u0015'
	};

	/// <summary>
	/// SetReplacement checks the replacement string against this set. The form feed is not in it,
	/// so a literal replacement may contain one.
	/// </summary>
	private static readonly char[] nonSafeLiteralReplaceCharacters = new[]
	{
		'\u0001', '\u0002', '\u0003', '\u0004', '\u0007', '\r', '\u0013', '\u0014', '\u0015'
	};

	internal Node GetSearchNode()
	{
		return mNode;
	}

	internal void SetSearchNode(Node value)
	{
		if (value == null)
			throw new ArgumentNullException("value");

		mNode = value;
	}

	internal Regex GetPattern()
	{
		return mNeedleRegex;
	}

	internal void SetPattern(Regex value)
	{
		if (value == null)
			throw new ArgumentNullException("value");

		// An empty pattern text is rejected here, although Regex itself accepts it and would match
		// an empty string at every position.
		if (value.ToString() == string.Empty)
			throw new ArgumentException("Regex is empty.");

		mNeedleRegex = value;
	}

	internal string GetReplacement()
	{
		return mReplacement;
	}

	internal void SetReplacement(string value)
	{
		if (value == null)
			throw new ArgumentNullException("value");

		if (value.IndexOfAny(nonSafeLiteralReplaceCharacters) != -1)
			throw new ArgumentException("Certain special characters are not supported in literal replacement expressions. Use $& to match such characters instead.");

		mReplacement = value;
	}

	internal IReplacingCallback GetCallback()
	{
		return mCallback;
	}

	internal void SetCallback(IReplacingCallback value)
	{
		mCallback = value;
	}

	internal bool GetSearchForward()
	{
		return mForward;
	}

	internal void SetSearchForward(bool value)
	{
		mForward = value;
	}

	readonly DocumentBase mDocument;
	Node mNode;
	private readonly NodeRange mStartBound;
	Regex mNeedleRegex;
	string mReplacement;
	IReplacingCallback mCallback;
	bool mForward;

	/// <summary>
	/// Initializes a new instance of the <see cref="FindReplacer"/> class.
	/// </summary>
	internal FindReplacer(Node node, Regex needle, string replacement,
		IReplacingCallback callback, bool forward)
	{
		// SetSearchNode runs first, so a null node throws ArgumentNullException before
		// node.Document is read on the last line.
		SetSearchNode(node);
		SetPattern(needle);
		SetReplacement(replacement);
		SetCallback(callback);
		SetSearchForward(forward);
		mDocument = node.Document;
	}

	internal FindReplacer(NodeRange startBound, Regex needle, string replacement,
		IReplacingCallback callback, bool forward)
	{
		// This constructor leaves mNode null. GetMatches, CreateNodeStack and GetRangeParent test
		// mStartBound first, so mNode is only read when no range was given.
		mStartBound = startBound;
		SetPattern(needle);
		SetReplacement(replacement);
		SetCallback(callback);
		SetSearchForward(forward);
		mDocument = startBound.GetDocument();
	}

	/// <summary>
	/// The plain-text overloads turn the needle into a regex, pass no callback, and always search
	/// backward (forward is false).
	/// </summary>
	internal FindReplacer(Node node, string needle, string replacement, bool isMatchCase, bool isMatchWholeWord) :
		this(node, CreateRegex(needle, isMatchCase, isMatchWholeWord), replacement, null, false)
	{
	}

	internal FindReplacer(NodeRange startBound, string needle, string replacement, bool isMatchCase,
		bool isMatchWholeWord) :
		this(startBound, CreateRegex(needle, isMatchCase, isMatchWholeWord), replacement, null, false)
	{
	}

	/// <summary>
	/// Gets the matches of the pattern in the text of the range or of the node.
	/// </summary>
	private MatchCollection GetMatches()
	{
		if (mStartBound != null)
		{
			ExportOptions2 options = new ExportOptions2();
			options.SetOption1(false);
			options.SetOption2(false);
			return mNeedleRegex.Matches(TextExtractor.ExtractText(mStartBound, options));
		}

		return mNeedleRegex.Matches(mNode.GetText());
	}

	private NodeCursor3 CreateNodeStack()
	{
		if (mStartBound != null)
			return new NodeCursor3(mStartBound);

		return new NodeCursor3(mNode);
	}

	/// <summary>
	/// Finds the nearest common ancestor of two nodes, or the document if there is none.
	/// </summary>
	private CompositeNode GetCommonParent(Node first, Node second)
	{
		int firstDepth = NodeFilter2.GetDepth(first);
		int secondDepth = NodeFilter2.GetDepth(second);
		// The outer loop walks the ancestors of the shallower node. The inner loop walks those of
		// the deeper one. The first outer ancestor found in the inner chain is the nearest shared
		// ancestor.
		for (CompositeNode outer = secondDepth > firstDepth ? first.ParentNode : second.ParentNode; outer != null; outer = outer.ParentNode)
		{
			for (CompositeNode inner = secondDepth > firstDepth ? second.ParentNode : first.ParentNode; inner != null; inner = inner.ParentNode)
			{
				if (outer == inner)
					return outer;
			}
		}

		// Reached when the two chains share no ancestor, for example when either node has no
		// parent.
		return mDocument;
	}

	private Node GetRangeParent()
	{
		if (mStartBound != null)
			return GetCommonParent(mStartBound.StartCursor().GetNode(), mStartBound.EndCursor().GetNode());

		return GetSearchNode();
	}

	/// <summary>
	/// Creates an intermediate regex from the user supplied string.
	/// </summary>
	/// <param name="textToReplace">Needle text.</param>
	/// <param name="isMatchCase">True if case sensitive pattern matching is needed.</param>
	/// <param name="isMatchWholeWord">True if whole word pattern matching is needed.</param>
	/// <returns>The regex pattern.</returns>
	private static Regex CreateRegex(string textToReplace, bool isMatchCase, bool isMatchWholeWord)
	{
		// Escaping makes the needle match literally, so "a.b" matches only that text and not
		// "axb".
		string pattern = Regex.Escape(textToReplace);

		if (isMatchWholeWord == true)
			pattern = @"\b" + pattern + @"\b";

		RegexOptions options = isMatchCase ? RegexOptions.None : RegexOptions.IgnoreCase;

		return new Regex(pattern, options);
	}

	/// <summary>
	/// Replaces all occurrences of the pattern in the current node.
	/// </summary>
	/// <returns>Number of pattern matches replaced.</returns>
	internal int ReplaceAll()
	{
		// All matches are taken once, from the text before any edit. Every match index therefore
		// refers to the unedited text.
		MatchCollection matches = GetMatches();

		NodeCursor3 stack = CreateNodeStack();
		stack.SetDocumentPosition();

		int replacements = 0;
		// Backward mode runs from the last match to the first. Edits made later in the text then
		// cannot shift the matches that are still to come.
		int matchIndex = mForward ? 0 : matches.Count - 1;
		int matchCount = matches.Count;
		int positionInfo = mForward ? 1 : -1;

		// Stores Run and replacements length from previous iterration
		int additionalLastReplacementLength = 0;
		ReplaceState replacementInfo = null;

		for (; matchCount > 0; matchCount--)
		{
			Match match = matches[matchIndex];

			// Zero-length matches are neither replaced nor counted.
			if (match.Length > 0)
			{
				// Get the accurate offset of the match because we know the positional information
				// of every node in the list.
				int runStartOffset = stack.GetNodeOffset(match.Index);

				// Calculate physical offset of the match in the run.
				int matchOffset = match.Index - runStartOffset;

				Node startNode = stack.GetNode(match.Index);
				// In forward mode, a match in the run edited by the previous replacement is still
				// offset against the old text. The accumulated length change in that run is added.
				// Example: replacing "ab" with "pelvilia" at offset 0 adds 1, so a match at old offset
				// 5 now lies at 6.
				if (mForward && replacementInfo != null && replacementInfo.GetNode() == startNode)
				{
					// We have performed replacement on some nodes before.
					// We should save total lengths of all replacements
					additionalLastReplacementLength += replacementInfo.GetLength();

					matchOffset += additionalLastReplacementLength;
				}
				else
				{
					// A match in any other run starts with no accumulated shift.
					additionalLastReplacementLength = 0;
				}

				int matchEndOffset = match.Index + match.Length;
				Node endNode = stack.GetNode(matchEndOffset);

				ReplacingArgs args = new ReplacingArgs(match, matchOffset, startNode, endNode, mReplacement);

				// With no callback, every match is replaced.
				switch (mCallback != null ? ExecuteCallback(args, stack) : ReplaceAction.Replace)
				{
					case ReplaceAction.Skip:
						break;
					case ReplaceAction.Replace:
						replacementInfo = ReplaceInternal(args);
						// A state without a node means ReplaceInternal skipped the match, so only
						// real edits are counted.
						if (replacementInfo.GetNode() != null)
							replacements++;
						break;
					case ReplaceAction.Stop:
						// Stop returns at once; the remaining matches are left untouched.
						return replacements;
					default:
						throw new InvalidOperationException(
							"Wrong replacing action type is to be returned from Replace handler.");
				}
			}

			matchIndex += positionInfo;
		}

		return replacements;
	}

	private ReplaceAction ExecuteCallback(ReplacingArgs args, NodeCursor3 stack)
	{
		int lastNodeChanges = mDocument.GetNodeChangeCount();
		ReplaceAction action = mCallback.Replacing(args);
		// The node change count shows whether the callback altered the document's nodes. Backward
		// mode rebuilds the cursor positions and continues. Forward mode throws, because the
		// positions of the remaining matches would no longer line up.
		if (mDocument.GetNodeChangeCount() != lastNodeChanges)
		{
			if (!mForward)
			{
				stack.SetDocumentPosition();
				return action;
			}

			throw new InvalidOperationException(
				"Cannot execute Find and Replace operation since the removal of a node is currently in progress.");
		}

		return action;
	}

	/// <summary>
	/// This method tries to carefully replace the text found in the found range without
	/// changing the formatting of the run.
	/// Returns the state of the replacement.
	/// </summary>
	private ReplaceState ReplaceInternal(ReplacingArgs args)
	{
		ReplaceState replacementInfo = new ReplaceState();

		using (new UndoScope(mDocument))
		{
			Group group;
			if (args.GroupName != null)
				group = args.Match.Groups[args.GroupName];
			else
				group = args.Match.Groups[args.GroupIndex];

			// This test applies to the matched group text, not to the replacement. It throws even
			// for matches that the checks below would skip.
			if (group.Value.IndexOfAny(nonSafeRegexReplaceCharacters) != -1)
				throw new NotSupportedException(
					"Certain special characters are not supported in regular expressions.");

			if (args.MatchNode.NodeType == NodeType.SpecialChar)
				return replacementInfo;

			// Just record the match node. It may be good as well as it may require some correction.
			Run run = (Run)args.MatchNode;

			// Skip runs of a structured document tag that cannot take the replacement.
			if (run.ParentNode.NodeType == NodeType.StructuredDocumentTag &&
			    !SdtMatcher.IsReplaceable(
				    (StructuredDocumentTag)run.ParentNode,
				    mNeedleRegex, mReplacement))
			{
				return replacementInfo;
			}

			int matchLength = group.Length;

			// Apply replacement to runs by walking down the chain of runs and changing their pieces
			// of text until the whole matched string is changed.
			int matchOffsetRemain = args.MatchOffset;
			Run currentRun = run;
			while (matchLength > 0)
			{
				// Removes whichever is smaller: the rest of the current run or what remains of the
				// match. Example: run "Hello", offset 3, length 4 removes "lo", then 2 characters
				// from the next run starting at offset 0.
				int startFrom = Math.Min(currentRun.GetTextLength() - matchOffsetRemain, matchLength);

				currentRun.Text = currentRun.Text.Remove(matchOffsetRemain, startFrom);
				matchLength -= startFrom;
				matchOffsetRemain = 0;

				// Store lengths of edited Runs in the replacement state for handling FindReplace
				// with ReplacingCallback correctly.
				replacementInfo.Add(currentRun);
				// Stored as negative because text was removed. The inserted length is recorded
				// after the loop.
				replacementInfo.Add(-startFrom);

				Node nextRun = currentRun;
				do
				{
					// Steps in pre-order within the range parent until it reaches the next Run,
					// skipping nodes of other types.
					nextRun = nextRun.NextPreOrder(GetRangeParent());
				} while (nextRun != null && nextRun.NodeType != NodeType.Run);

				// Remove empty runs if any.
				if (currentRun != run && currentRun.Text == string.Empty)
					currentRun.Remove();

				currentRun = (Run)nextRun;
			}

			// The matched text has been removed, so the replacement string is inserted into the run
			// in which the match starts. This way formatting of the original matched range is preserved.
			run.Text = run.Text.Insert(args.MatchOffset, args.Replacement);
			// An empty replacement of a run's whole text leaves it empty, so the start run is
			// removed as well. Emptied later runs were already removed inside the loop.
			if (run.Text == string.Empty)
				run.Remove();

			// The inserted length is recorded only when the state refers to the start run. With the
			// removed lengths above it gives the net change, which ReplaceAll adds to later offsets
			// in that run.
			if (replacementInfo.GetNode() == run)
				replacementInfo.Add(args.Replacement.Length);
		}

		return replacementInfo;
	}

	private sealed partial class ReplaceState
	{
		private Run mNode;
		private int mLength;
	}
}
