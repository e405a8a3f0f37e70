/*
 * Walks every list id in the parse context and checks each one with NeedsFix. For a list that
 * passes, it moves that list's items from the Autonumblack1 and Autonumblack2 level kinds to
 * Autonumblack3 and Autonumblack4. Apply is the entry point; the static helpers test the entry
 * collections and rewrite matching items in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;


internal sealed class ListStyleFixer : IConsumer<ParseContext>
{
	public ListStyleFixer() : base()
	{
	}


	public void Apply(ParseContext context)
	{
		foreach (int id in context.GetContext().GetListIds())
		{
			if (NeedsFix(id, context.GetEntries()))
			{
				FixLevels(id, context.GetEntries());
			}
		}
	}


	/// <summary>
	/// The three tests are independent: the collection that contains the id and the one it leads
	/// may differ. The exclusion test ignores the id, so any excluded collection blocks the fix for
	/// every list.
	/// </summary>
	private static bool NeedsFix(int id, ICollection<ItemCollection3> collections)
	{
		bool contained = collections.Any((ItemCollection3 x) => ContainsItem(id, x));
		bool leading = collections.Any((ItemCollection3 x) => IsFirstOfMany(id, x));
		bool excluded = collections.Any((ItemCollection3 x) => ItemCollectionRules.IsExcluded(x));

		return ((contained && leading) && (!excluded));
	}


	private static bool ContainsItem(int id, ItemCollection3 collection)
	{
		return collection.Items().Any((ILayoutItem x) => x.GetId() == id);
	}


	/// <summary>
	/// Example: distinct keys 3, 5, 9 with id 3 give true; keys 3 alone give false because fewer
	/// than two keys exist.
	/// </summary>
	private static bool IsFirstOfMany(int id, ItemCollection3 collection)
	{
		return ((collection.GetDistinctSortedKeys().FirstOrDefault() == id) && (collection.GetDistinctSortedKeys().Count() >= 2));
	}


	private static void FixLevels(int id, ICollection<ItemCollection3> collections)
	{
		// Matches from all collections are gathered into an array before any level kind changes.
		// Kinds other than the two remapped ones are written back unchanged.
		foreach (ILayoutItem item in collections.SelectMany((ItemCollection3 x) => x.Items()).Where((ILayoutItem x) => x.GetId() == id).ToArray())
		{
			LevelKind kind;

			switch (item.GetLevelKind())
			{
				case LevelKind.Autonumblack1:
				{
					kind = LevelKind.Autonumblack3;
					break;
				}
				case LevelKind.Autonumblack2:
				{
					kind = LevelKind.Autonumblack4;
					break;
				}
				default:
				{
					kind = item.GetLevelKind();
					break;
				}
			}

			item.SetLevelKind(kind);
		}
	}
}
