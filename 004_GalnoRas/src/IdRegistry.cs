/*
 * Keeps static state shared by all instances: an import weight and named weight groups.
 */
using System.Collections.Generic;

internal sealed class IdRegistry
{
	private static int importWeight = 0;

	private static Dictionary<string, int> weightGroups = new Dictionary<string, int>();
}
