/*
 * Holds one Hashtable of entries and one ChangeCounter, created per instance and handed out by
 * reference.
 */
using System.Collections;

internal sealed class ContextStore
{
	private readonly Hashtable entries = new Hashtable();

	private readonly ChangeCounter resolver = new ChangeCounter();

	internal Hashtable GetEntries()
	{
		return entries;
	}

	internal ChangeCounter GetResolver()
	{
		return resolver;
	}
}
