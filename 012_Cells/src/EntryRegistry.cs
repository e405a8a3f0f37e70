/*
 * Stores PolicyNode entries by key and returns a node's rendered text on lookup. Rendering is
 * given the whole table.
 */
using System.Collections;

internal sealed class EntryRegistry
{
	private Hashtable entries;

	public EntryRegistry()
	{
		entries = new Hashtable();
	}

	internal object[] LookupEntry(string key, Workbook workbook)
	{
		// A missing key yields null, not an array.
		PolicyNode node = (PolicyNode)entries[key];
		if (node == null)
		{
			return null;
		}
		object[] result = new object[2];
		string text = node.Render(entries);
		result[0] = text;
		// Slot 1 holds 14 only for one specific alias and rendered-text pair. Otherwise it stays
		// null.
		if (text != null && node.Alias == StringPool.Lookup(-187814848) && text == StringPool.Lookup(-187953194))
		{
			result[1] = 14;
		}
		return result;
	}

	internal void RegisterEntry(string key, string tableName, string alias, ArrayList arguments)
	{
		// Hashtable.Add throws on a duplicate key, so each key can be registered once.
		entries.Add(key, new PolicyNode(tableName, alias, arguments));
	}
}
