using ZenbeMex.Shaping;

/// <summary>
/// Provides helper methods for text shaping which needs access to the document.
/// </summary>
internal static class RunArabicJoiner
{
	/// <summary>
	/// For given collection of runs builds two arrays, each has the length of the collection:
	/// the texts of the runs and the flags computed for each run against the previous one.
	/// </summary>
	/// <param name="nodeCollection">Collection with runs.</param>
	/// <param name="shapingOptions"></param>
	internal static ITextContext BuildRunSegments(NodeRange nodeCollection, RenderingState shapingOptions)
	{
		ZenbeMex.Run lastRun = null;
		//The flag just used for convenience to cache
		//parent node. Some properties are located in Run properties.
		ZenbeMex.Node parentNode = null;
		System.Collections.Generic.List<string> resultRuns = new System.Collections.Generic.List<string>();
		System.Collections.Generic.List<bool> resultRunsWithNext = new System.Collections.Generic.List<bool>();

		foreach (ZenbeMex.Node curNode in nodeCollection)
		{
			// The parent is fixed from the first node; later runs with another parent are skipped,
			// so both arrays hold only the sibling runs.
			if (parentNode == null)
				parentNode = curNode.NodeType == ZenbeMex.NodeType.StructuredDocumentTag ? curNode : curNode.ParentNode;

			// Non-run nodes are skipped and do not reset lastRun.
			if (curNode.NodeType != ZenbeMex.NodeType.Run || curNode.ParentNode != parentNode)
				continue;

			resultRuns.Add(((ZenbeMex.Run)curNode).Text);
			// The flag for each run is computed against the run before it, so the first entry is
			// always false.
			resultRunsWithNext.Add(IsJoinBoundary((ZenbeMex.Run)curNode, lastRun, shapingOptions));

			lastRun = (ZenbeMex.Run)curNode;
		}

		return new ITextContext(resultRuns.ToArray(), ToBoolArray(resultRunsWithNext));
	}

	/// <summary>
	/// Converts a list of joinRunsWithNext statuses to boolean array.
	/// </summary>
	private static bool[] ToBoolArray(System.Collections.Generic.List<bool> joinRunsWithNextList)
	{
		// Same length and order as the list; for an empty list the result is an empty array.
		bool[] joinRunsWithNext = new bool[joinRunsWithNextList.Count];

		int i = 0;
		foreach (bool b in joinRunsWithNextList)
		{
			joinRunsWithNext[i] = b;
			i++;
		}

		return joinRunsWithNext;
	}

	/// <summary>
	/// For given runs builds two arrays, each has the length of the collection:
	/// the texts of the runs and the flags computed for each run against the previous one.
	/// </summary>
	/// <param name="runs">Runs to get text from.</param>
	/// <param name="shapingOptions"></param>
	internal static ITextContext BuildRunSegments(ZenbeMex.RunCollection runs, RenderingState shapingOptions)
	{
		ZenbeMex.Run lastRun = null;

		string[] resultRuns = new string[runs.Count];
		bool[] resultRunsWithNext = new bool[runs.Count];

		for (int i = 0; i < runs.Count; i++)
		{
			ZenbeMex.Run curRun = runs[i];
			resultRuns[i] = curRun.Text;
			resultRunsWithNext[i] = IsJoinBoundary(curRun, lastRun, shapingOptions);

			lastRun = curRun;

		}

		return new ITextContext(resultRuns, resultRunsWithNext);
	}

	/// <summary>
	/// Checks whether runs have the same shape-related formatting properties.
	/// </summary>
	private static bool HaveSameFormatting(ZenbeMex.Run firstRun, ZenbeMex.Run secondRun, RenderingState shapingOptions)
	{
		FontProperties first = ColorConverter2.cbkb(firstRun, shapingOptions);
		FontProperties second = ColorConverter2.cbkb(secondRun, shapingOptions);

		// Font-related values are compared by reference, except the entry at key 270, which is
		// compared by value.
		return ReferenceEquals(first.afie(), second.afie()) &&
			   object.Equals(first[270], second[270]) &&
			   (first.afil() == second.afil()) &&
			   ReferenceEquals(first.afic(), second.afic()) &&
			   ReferenceEquals(first.afid(), second.afid());
	}

	private static bool IsJoinBoundary(ZenbeMex.Run run, ZenbeMex.Run lastRun, RenderingState shapingOptions)
	{
		// There is no boundary if there is no last run or either run is empty.
		if (lastRun == null || lastRun.Text == string.Empty || run.Text == string.Empty)
			return false;

		// Only the last character of the previous run and the first character of this one are
		// checked.
		char lastChar = lastRun.Text[lastRun.Text.Length - 1];
		char curChar = run.Text[0];

		// Two Arabic runs with different formatting.
		if (ScriptShapingTable.LookupScript(lastChar) == UnicodeScript.Arabic &&
			ScriptShapingTable.LookupScript(curChar) == UnicodeScript.Arabic &&
			!HaveSameFormatting(lastRun, run, shapingOptions))
			return true;

		// Runs that do not split for Arabic formatting still split when one sits directly in a
		// structured document tag and the other does not.
		return DiffersInSdtNesting(run, lastRun);
	}

	/// <summary>
	/// Returns true if exactly one of the runs is directly inside a structured document tag.
	/// </summary>
	private static bool DiffersInSdtNesting(ZenbeMex.Run curRun, ZenbeMex.Run lastRun)
	{
		bool slowConditions = IsInsideSdt(curRun) != IsInsideSdt(lastRun);

		return slowConditions;
	}

	/// <summary>
	/// Returns true if the specified run is inside a structured document tag.
	/// </summary>
	private static bool IsInsideSdt(ZenbeMex.Run run)
	{
		// Only the direct parent is checked; a tag further up the tree does not count.
		return run.ParentNode.NodeType == ZenbeMex.NodeType.StructuredDocumentTag;
	}
}
