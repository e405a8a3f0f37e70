/*
 * Builds a group node from the members of a linked-items source. When the source's name, with
 * spaces removed and each word capitalized, equals one of a fixed set of resource strings, each
 * member is resolved through a type handler registry. Its primary items and secondary children are
 * then merged into the node. Returns null when the node ends up with no item collection.
 */
using System.Collections.Generic;
using System.Linq;

internal static class PropertyMapper2
{
	public static IDrawingNode BuildMap(ILinkedItems items)
	{
		IDrawingNode node = new GroupNode();
		foreach (IIfcCollectionOwner member in items.GetMembers())
		{
			// The name comes from items, not member, so every member gets the same result from
			// this test.
			string name = JoinCapitalized(items.GetName());
			if (name == ResourceStrings2.GetString(-923338956)
				|| name == ResourceStrings2.GetString(-923465584)
				|| name == ResourceStrings2.GetString(-923465606)
				|| name == ResourceStrings2.GetString(-923339005)
				|| name == ResourceStrings2.GetString(-923338982)
				|| name == ResourceStrings2.GetString(-923465489)
				|| name == ResourceStrings2.GetString(-923465476)
				|| name == ResourceStrings2.GetString(-923465519)
				|| name == ResourceStrings2.GetString(-923465568)
				|| name == ResourceStrings2.GetString(-923465539)
				|| name == ResourceStrings2.GetString(-923465590)
				|| name == ResourceStrings2.GetString(-923465619))
			{
				// Members with no resolved collections are skipped.
				ItemCollections collections = TypeHandlerRegistry3.GetInstance().Resolve(member);
				if (collections == null)
				{
					continue;
				}
				node.AddItems(collections.GetPrimaryItems());
				node.AddChildren(collections.GetSecondaryItems());
			}
		}
		if (node.GetItems() == null)
		{
			return null;
		}
		return node;
	}

	private static string JoinCapitalized(string text)
	{
		// Example: "wall type" becomes "WallType"; a double space gives an empty part, which stays
		// empty.
		string[] parts = text.Split(new char[] { ' ' });
		IEnumerable<string> capitalized = parts.Select(part => CapitalizeFirst(part));
		return string.Join(string.Empty, capitalized);
	}

	public static string CapitalizeFirst(string text)
	{
		if (text == null)
		{
			return null;
		}
		// A string of length one is uppercased whole; an empty string comes back empty.
		if (text.Length > 1)
		{
			return char.ToUpper(text[0]).ToString() + text.Substring(1);
		}
		return text.ToUpper();
	}
}
