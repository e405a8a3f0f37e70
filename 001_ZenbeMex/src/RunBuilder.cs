/*
 * Gathers a run's characters into string collectors grouped by depth, alongside its position range
 * and list settings.
 */
using System.Collections.Generic;
internal sealed class RunBuilder
{
	internal int startPosition;

	internal int endPosition;

	internal ListDefinition listDefinition;

	internal int listLevel = -1;

	internal readonly List<ReferenceBase> items = new List<ReferenceBase>();

	public RunBuilder()
	{
	}

	internal void AppendChar(int depth, char value)
	{
		// Characters are appended to the last item only if it is a collector at the same depth.
		// For example, 'a' and 'b' at depth 1 followed by 'c' at depth 2 give "ab" and "c".
		StringCollector collector = items.Count > 0 ? items[items.Count - 1] as StringCollector : null;
		if (collector == null || collector.Depth != depth)
		{
			collector = new StringCollector(depth);
			items.Add(collector);
		}
		collector.text.Append(value);
	}
}
