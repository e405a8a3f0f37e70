/*
 * Applies a start/end/step slice to each array node of a JSON token sequence and yields the
 * selected elements lazily. Missing bounds default by step direction and negative bounds count
 * from the array end. Non-arrays and empty ranges are skipped or, with strict settings enabled,
 * raise JsonException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

internal sealed class IndexRangeFilter : FilterBase
{
	private int? start;

	private int? end;

	private int? step;

	public int? GetStartIndex()
	{
		return start;
	}

	public void SetStartIndex(int? value)
	{
		start = value;
	}

	public int? GetEndIndex()
	{
		return end;
	}

	public void SetEndIndex(int? value)
	{
		end = value;
	}

	public int? GetStep()
	{
		return step;
	}

	public void SetStep(int? value)
	{
		step = value;
	}

	public override IEnumerable<Node> ExpandTokens(Node root, IEnumerable<Node> current, FlagHolder2 settings)
	{
		// Because this is an iterator, a zero step throws on the first MoveNext, not when
		// ExpandTokens is called.
		if (step == 0)
		{
			throw new JsonException(StringTable.GetString(1523569115));
		}
		foreach (Node node in current)
		{
			if (!(node is ArrayNode arrayNode))
			{
				if (settings != null && settings.GetEnabled())
				{
					throw new JsonException(string.Format(CultureInfo.InvariantCulture, StringTable.GetString(1523569035), node.GetType().Name));
				}
				continue;
			}
			int stepCount = ((!step.HasValue) ? 1 : step.GetValueOrDefault());
			int startIndex = ((!start.HasValue) ? ((stepCount > 0) ? 0 : (arrayNode.Count - 1)) : start.GetValueOrDefault());
			int endIndex = ((!end.HasValue) ? ((stepCount > 0) ? arrayNode.Count : (-1)) : end.GetValueOrDefault());
			// A nullable comparison is false when start is null, so only an explicit negative
			// start shifts; for five elements, start -2 becomes 3 and, with default end 5 and step
			// 1, yields indices 3 and 4.
			if (start < 0)
			{
				startIndex += arrayNode.Count;
			}
			if (end < 0)
			{
				endIndex += arrayNode.Count;
			}
			// A negative step keeps its start at most Count-1 with no lower bound; for five
			// elements and step -1, the defaults 4 and -1 yield indices 4 down to 0.
			startIndex = Math.Max(startIndex, (stepCount > 0) ? 0 : int.MinValue);
			startIndex = Math.Min(startIndex, (stepCount > 0) ? arrayNode.Count : (arrayNode.Count - 1));
			endIndex = Math.Max(endIndex, -1);
			endIndex = Math.Min(endIndex, arrayNode.Count);
			bool positiveStep = stepCount > 0;
			if (!IsInRange(startIndex, endIndex, positiveStep))
			{
				if (settings != null && settings.GetEnabled())
				{
					throw new JsonException(string.Format(CultureInfo.InvariantCulture, StringTable.GetString(1523569084), (!start.HasValue) ? StringTable.GetString(1522930764) : start.GetValueOrDefault().ToString(CultureInfo.InvariantCulture), (!end.HasValue) ? StringTable.GetString(1522930764) : end.GetValueOrDefault().ToString(CultureInfo.InvariantCulture)));
				}
				continue;
			}
			for (int i = startIndex; IsInRange(i, endIndex, positiveStep); i += stepCount)
			{
				yield return arrayNode[i];
			}
		}
	}

	private bool IsInRange(int index, int limit, bool positiveStep)
	{
		if (positiveStep)
		{
			return index < limit;
		}
		return index > limit;
	}
}
