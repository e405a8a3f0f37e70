/*
 * Builds a node tree over one text. Parse checks the header and wraps the text in a root node and
 * a top node. ParseChildren then cuts child spans at separator matches and recurses, sharing one
 * offset set across the whole recursion so that no start offset yields two nodes.
 */
using System;
using System.Text.RegularExpressions;
using ZenbeMex.XAttr;

internal static class NestedSyntaxParser
{
	private static readonly Regex HeaderPattern = new Regex(YFP.O(-746535080), RegexOptions.Compiled);

	internal static SCh Parse(string text)
	{
		ECh topInfo = qCh.O(text, 0, text.Length, true);
		// The text is rejected only when the MN.t check on it holds and it fails the header
		// pattern.
		if (MN.t(topInfo.Q()) && !HeaderPattern.IsMatch(topInfo.Q()))
		{
			throw new NotSupportedException(string.Format(YFP.O(-746535140), topInfo.Q()));
		}
		ECh rootInfo = new ECh(0);
		rootInfo.n3(WCh.zCh);
		SCh root = new SCh(text, null, rootInfo, 0, text.Length);
		SCh top = new SCh(text, root, topInfo, 0, text.Length);
		root.e().Add(top);
		top.Y(topInfo.k());
		if ((int)top.g().t3() != 0)
		{
			NestedSyntaxParser.ParseChildren(text, top, new sg());
		}
		return bCM.v(top, root);
	}

	private static void ParseChildren(string text, SCh parent, sg visitedOffsets)
	{
		if (!parent.T().g().U() && !parent.T().g().X() && !parent.T().g().j() && (!parent.T().g().F() || !parent.g().X()))
		{
			return;
		}
		MatchCollection matchCollection = CreateSeparatorRegex(parent.g().a()).Matches(text, parent.M());
		for (int i = 0; i < matchCollection.Count; i++)
		{
			Match match = matchCollection[i];
			if (!match.Success)
			{
				continue;
			}
			// A match with group 2 set ends the scan for this parent, so any separators after it
			// are ignored.
			if (match.Groups[2].Success)
			{
				break;
			}
			int start = match.Index + match.Length;
			// A child runs from the end of its separator to the start of the next match, or to the
			// end of the text. A 3-character match at 10 followed by one at 20 gives start 13 and
			// length 7.
			int length = ((i < matchCollection.Count - 1) ? matchCollection[i + 1].Index : text.Length) - start;
			ECh childInfo = qCh.O(text, start, length, false);
			int index = visitedOffsets.V(start);
			// Only a negative lookup adds a child, and its complement is the position where the
			// offset is stored.
			if (index < 0)
			{
				index = ~index;
				visitedOffsets.A(index, start);
				SCh child = new SCh(text, parent, childInfo, start, length);
				parent.e().Add(child);
				if (childInfo.V() && (int)child.g().t3() != 0)
				{
					NestedSyntaxParser.ParseChildren(text, child, visitedOffsets);
				}
			}
		}
	}

	private static Regex CreateSeparatorRegex(string separator)
	{
		return new Regex(string.Format(YFP.O(-746535704), Regex.Escape(separator)), RegexOptions.Multiline);
	}
}
