/*
 * Mutable search state: Position and Length start at zero, Step at 1 and Active at true, plus
 * Forward and Backward lists of integers.
 */
using System.Collections.Generic;

internal sealed class SearchState
{
	internal int Position;

	internal int Length;

	internal int Step = 1;

	internal bool Active = true;

	internal readonly List<int> Forward = new List<int>();

	internal readonly List<int> Backward = new List<int>();
}
