/*
 * Keeps one process-wide Hashtable that maps pooled strings to pooled strings, built once when the
 * type is first used. Callers read the live table through GetTable and can swap the whole table
 * through SetTable. Every later GetTable call then sees the new table.
 */
using System.Collections;

internal sealed class LookupTable
{
	/// <summary>
	/// The static initializer runs CreateTable once, before any member of the type is first used,
	/// so GetTable never sees the field unset unless SetTable stores null.
	/// </summary>
	private static Hashtable table = CreateTable();

	/// <summary>
	/// Returns the shared instance itself, not a copy, so entries one caller adds or removes are
	/// visible to all others.
	/// </summary>
	public static Hashtable GetTable()
	{
		return table;
	}

	public static void SetTable(Hashtable table)
	{
		// Replaces the reference without copying or locking; a caller still holding the old table
		// keeps reading the old contents.
		LookupTable.table = table;
	}

	private static Hashtable CreateTable()
	{
		// The collection initializer calls Hashtable.Add for each pair, and Add throws on an equal
		// key, so every key id must resolve to a distinct string or type initialization fails.
		// Values may repeat, and several keys here share the same value id. Keys compare with
		// ordinary case-sensitive string equality, and reading an absent key through the indexer
		// yields null.
		return new Hashtable
		{
			{
				StringPool.Lookup(-188261370),
				StringPool.Lookup(-187885819)
			},
			{
				StringPool.Lookup(-188054481),
				StringPool.Lookup(-187936158)
			},
			{
				StringPool.Lookup(-188087714),
				StringPool.Lookup(-187885819)
			},
			{
				StringPool.Lookup(-187829794),
				StringPool.Lookup(-187703450)
			},
			{
				StringPool.Lookup(-187747500),
				StringPool.Lookup(-187953668)
			},
			{
				StringPool.Lookup(-188261351),
				StringPool.Lookup(-188261133)
			},
			{
				StringPool.Lookup(-188261180),
				StringPool.Lookup(-187885819)
			},
			{
				StringPool.Lookup(-187949513),
				StringPool.Lookup(-187844478)
			},
			{
				StringPool.Lookup(-187870512),
				StringPool.Lookup(-188261166)
			},
			{
				StringPool.Lookup(-188261215),
				StringPool.Lookup(-187885819)
			},
			{
				StringPool.Lookup(-188261191),
				StringPool.Lookup(-187885819)
			},
			{
				StringPool.Lookup(-187748302),
				StringPool.Lookup(-187953668)
			},
			{
				StringPool.Lookup(-187830231),
				StringPool.Lookup(-187720485)
			},
			{
				StringPool.Lookup(-188054606),
				StringPool.Lookup(-188261236)
			},
			{
				StringPool.Lookup(-187951022),
				StringPool.Lookup(-187703450)
			},
			{
				StringPool.Lookup(-187869832),
				StringPool.Lookup(-188261230)
			},
			{
				StringPool.Lookup(-188260505),
				StringPool.Lookup(-187703450)
			},
			{
				StringPool.Lookup(-188260484),
				StringPool.Lookup(-187848371)
			},
			{
				StringPool.Lookup(-187870280),
				StringPool.Lookup(-187848371)
			},
			{
				StringPool.Lookup(-188054041),
				StringPool.Lookup(-187848371)
			},
			{
				StringPool.Lookup(-187870310),
				StringPool.Lookup(-187848371)
			},
			{
				StringPool.Lookup(-188054114),
				StringPool.Lookup(-188260535)
			},
			{
				StringPool.Lookup(-188260526),
				StringPool.Lookup(-187885819)
			},
			{
				StringPool.Lookup(-188260547),
				StringPool.Lookup(-187885819)
			},
			{
				StringPool.Lookup(-188054508),
				StringPool.Lookup(-187848371)
			},
			{
				StringPool.Lookup(-187902235),
				StringPool.Lookup(-187703450)
			},
			{
				StringPool.Lookup(-187936638),
				StringPool.Lookup(-187703450)
			},
			{
				StringPool.Lookup(-188053941),
				StringPool.Lookup(-187703450)
			},
			{
				StringPool.Lookup(-187936759),
				StringPool.Lookup(-187703450)
			},
			{
				StringPool.Lookup(-188055040),
				StringPool.Lookup(-187703450)
			},
			{
				StringPool.Lookup(-187954817),
				StringPool.Lookup(-187720485)
			},
			{
				StringPool.Lookup(-187826404),
				StringPool.Lookup(-187703450)
			},
			{
				StringPool.Lookup(-187826244),
				StringPool.Lookup(-187703450)
			},
			{
				StringPool.Lookup(-188054654),
				StringPool.Lookup(-187721598)
			},
			{
				StringPool.Lookup(-187826229),
				StringPool.Lookup(-188054914)
			},
			{
				StringPool.Lookup(-187826266),
				StringPool.Lookup(-188018212)
			},
			{
				StringPool.Lookup(-188260605),
				StringPool.Lookup(-187771486)
			},
			{
				StringPool.Lookup(-187826205),
				StringPool.Lookup(-187720485)
			},
			{
				StringPool.Lookup(-187826178),
				StringPool.Lookup(-187720485)
			},
			{
				StringPool.Lookup(-188054049),
				StringPool.Lookup(-187848515)
			},
			{
				StringPool.Lookup(-187869699),
				StringPool.Lookup(-187703450)
			},
			{
				StringPool.Lookup(-188260581),
				StringPool.Lookup(-187848371)
			},
			{
				StringPool.Lookup(-187950990),
				StringPool.Lookup(-187886468)
			},
			{
				StringPool.Lookup(-188054288),
				StringPool.Lookup(-187848371)
			},
			{
				StringPool.Lookup(-187844197),
				StringPool.Lookup(-188260364)
			}
		};
	}
}
