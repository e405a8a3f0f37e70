/*
 * Builds request paths from StringTable format strings, the account read from the client at
 * construction, and caller values. The paths go through ApiClient to fetch, search, read details
 * for or update items.
 */
using System;
using System.Collections.Generic;

internal sealed class EntityStore
{
	private readonly ApiClient client;

	private readonly string account;

	public ImageResourceBlock GetItem(long A_1)
	{
		return client.GetRecord(string.Format(StringTable.GetString(1523054096), account, A_1));
	}

	public ItemCollection5 Search(string A_1, List<string> A_2, int? A_3, int? A_4, string A_5, string A_6)
	{
		string text = JoinValues(A_2);
		string text2 = A_5.ToLower();
		// The first prefix that the lower-cased A_5 starts with wins and replaces A_1. With no
		// match, A_1 is kept. A null A_5 throws at ToLower.
		if (text2.StartsWith(StringTable.GetString(1523054089)))
		{
			A_1 = StringTable.GetString(1523054089);
		}
		else
		{
			if (text2.StartsWith(StringTable.GetString(1523054308)))
			{
				A_1 = StringTable.GetString(1523054308);
			}
			else
			{
				if (text2.StartsWith(StringTable.GetString(1523054303)))
				{
					A_1 = StringTable.GetString(1523054303);
				}
				else
				{
					if (text2.StartsWith(StringTable.GetString(1523054262)))
					{
						A_1 = StringTable.GetString(1523054262);
					}
				}
			}
		}
		// The search format receives seven values in this order. A null count argument formats as
		// empty text.
		return client.GetList(string.Format(StringTable.GetString(1523054241), account, A_1, text, A_3, A_4, A_5, A_6));
	}

	private string JoinValues(List<string> A_1)
	{
		EntityStore.ValueJoiner joiner = new EntityStore.ValueJoiner();
		joiner.text = string.Empty;
		if (A_1 != null)
		{
			// A null list gives an empty string.
			A_1.ForEach(joiner.Append);
		}
		return joiner.text;
	}

	public void SetItem(long A_1, ItemDetails A_2)
	{
		// SetItem and GetDetails format the same path: SetItem posts A_2 to it and GetDetails
		// reads from it.
		client.SendPost(string.Format(StringTable.GetString(1523052874), account, A_1), A_2);
	}

	public ItemDetails GetDetails(long A_1)
	{
		return client.GetBatch(string.Format(StringTable.GetString(1523052874), account, A_1));
	}

	public EntityStore(ApiClient A_1)
	{
		client = A_1;
		account = A_1.GetAccount().aqkr();
	}

	private sealed class ValueJoiner
	{
		public string text;

		internal void Append(string A_1)
		{
			// The separator goes before a value only once text is non-empty. So an empty first
			// value adds no separator, and ["", "b"] gives "b".
			if (!string.IsNullOrEmpty(text))
			{
				text += StringTable.GetString(1523054120);
			}
			text += A_1;
		}
	}
}
