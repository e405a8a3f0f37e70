/*
 * Holds a fixed lookup from an integer code to an entry naming its partner code and whether it is
 * the opening or the closing side of the pair. Entries come in mutual pairs: the entry for a code
 * names its partner, the partner's entry names the code back, and one side is marked Open while
 * the other is marked Close. Callers look up a code to get both its role and its counterpart. A
 * code absent from the table has no entry, so the dictionary indexer throws KeyNotFoundException
 * while TryGetValue returns false.
 */
using System.Collections.Generic;

/// <summary>
/// The class is static and has no methods, so every lookup goes straight through Pairs. Because the
/// key type is int, a char argument reaches it through its implicit conversion to int.
/// </summary>
internal static class BracketPairTable
{
	/// <summary>
	/// The first constructor argument of each entry repeats its key and the second is the partner's
	/// key, so Pairs[k] followed by Pairs[partner] returns to k. Partners are usually consecutive,
	/// as 40 with 41, but not always: 91 pairs with 93, 65339 with 65341, and 10637 with 10640,
	/// while 10638 and 10639 pair inside that span with 10639 as the Open side. A duplicate key
	/// here throws ArgumentException during class initialisation, which surfaces as
	/// TypeInitializationException on first use.
	/// </summary>
	internal static readonly Dictionary<int, CellPosition> Pairs = new Dictionary<int, CellPosition>
	{
		{
			40,
			new CellPosition(40, 41, SourceData.Open)
		},
		{
			41,
			new CellPosition(41, 40, SourceData.Close)
		},
		{
			91,
			new CellPosition(91, 93, SourceData.Open)
		},
		{
			93,
			new CellPosition(93, 91, SourceData.Close)
		},
		{
			123,
			new CellPosition(123, 125, SourceData.Open)
		},
		{
			125,
			new CellPosition(125, 123, SourceData.Close)
		},
		{
			3898,
			new CellPosition(3898, 3899, SourceData.Open)
		},
		{
			3899,
			new CellPosition(3899, 3898, SourceData.Close)
		},
		{
			3900,
			new CellPosition(3900, 3901, SourceData.Open)
		},
		{
			3901,
			new CellPosition(3901, 3900, SourceData.Close)
		},
		{
			5787,
			new CellPosition(5787, 5788, SourceData.Open)
		},
		{
			5788,
			new CellPosition(5788, 5787, SourceData.Close)
		},
		{
			8261,
			new CellPosition(8261, 8262, SourceData.Open)
		},
		{
			8262,
			new CellPosition(8262, 8261, SourceData.Close)
		},
		{
			8317,
			new CellPosition(8317, 8318, SourceData.Open)
		},
		{
			8318,
			new CellPosition(8318, 8317, SourceData.Close)
		},
		{
			8333,
			new CellPosition(8333, 8334, SourceData.Open)
		},
		{
			8334,
			new CellPosition(8334, 8333, SourceData.Close)
		},
		{
			8968,
			new CellPosition(8968, 8969, SourceData.Open)
		},
		{
			8969,
			new CellPosition(8969, 8968, SourceData.Close)
		},
		{
			8970,
			new CellPosition(8970, 8971, SourceData.Open)
		},
		{
			8971,
			new CellPosition(8971, 8970, SourceData.Close)
		},
		{
			9001,
			new CellPosition(9001, 9002, SourceData.Open)
		},
		{
			9002,
			new CellPosition(9002, 9001, SourceData.Close)
		},
		{
			10088,
			new CellPosition(10088, 10089, SourceData.Open)
		},
		{
			10089,
			new CellPosition(10089, 10088, SourceData.Close)
		},
		{
			10090,
			new CellPosition(10090, 10091, SourceData.Open)
		},
		{
			10091,
			new CellPosition(10091, 10090, SourceData.Close)
		},
		{
			10092,
			new CellPosition(10092, 10093, SourceData.Open)
		},
		{
			10093,
			new CellPosition(10093, 10092, SourceData.Close)
		},
		{
			10094,
			new CellPosition(10094, 10095, SourceData.Open)
		},
		{
			10095,
			new CellPosition(10095, 10094, SourceData.Close)
		},
		{
			10096,
			new CellPosition(10096, 10097, SourceData.Open)
		},
		{
			10097,
			new CellPosition(10097, 10096, SourceData.Close)
		},
		{
			10098,
			new CellPosition(10098, 10099, SourceData.Open)
		},
		{
			10099,
			new CellPosition(10099, 10098, SourceData.Close)
		},
		{
			10100,
			new CellPosition(10100, 10101, SourceData.Open)
		},
		{
			10101,
			new CellPosition(10101, 10100, SourceData.Close)
		},
		{
			10181,
			new CellPosition(10181, 10182, SourceData.Open)
		},
		{
			10182,
			new CellPosition(10182, 10181, SourceData.Close)
		},
		{
			10214,
			new CellPosition(10214, 10215, SourceData.Open)
		},
		{
			10215,
			new CellPosition(10215, 10214, SourceData.Close)
		},
		{
			10216,
			new CellPosition(10216, 10217, SourceData.Open)
		},
		{
			10217,
			new CellPosition(10217, 10216, SourceData.Close)
		},
		{
			10218,
			new CellPosition(10218, 10219, SourceData.Open)
		},
		{
			10219,
			new CellPosition(10219, 10218, SourceData.Close)
		},
		{
			10220,
			new CellPosition(10220, 10221, SourceData.Open)
		},
		{
			10221,
			new CellPosition(10221, 10220, SourceData.Close)
		},
		{
			10222,
			new CellPosition(10222, 10223, SourceData.Open)
		},
		{
			10223,
			new CellPosition(10223, 10222, SourceData.Close)
		},
		{
			10627,
			new CellPosition(10627, 10628, SourceData.Open)
		},
		{
			10628,
			new CellPosition(10628, 10627, SourceData.Close)
		},
		{
			10629,
			new CellPosition(10629, 10630, SourceData.Open)
		},
		{
			10630,
			new CellPosition(10630, 10629, SourceData.Close)
		},
		{
			10631,
			new CellPosition(10631, 10632, SourceData.Open)
		},
		{
			10632,
			new CellPosition(10632, 10631, SourceData.Close)
		},
		{
			10633,
			new CellPosition(10633, 10634, SourceData.Open)
		},
		{
			10634,
			new CellPosition(10634, 10633, SourceData.Close)
		},
		{
			10635,
			new CellPosition(10635, 10636, SourceData.Open)
		},
		{
			10636,
			new CellPosition(10636, 10635, SourceData.Close)
		},
		{
			10637,
			new CellPosition(10637, 10640, SourceData.Open)
		},
		{
			10638,
			new CellPosition(10638, 10639, SourceData.Close)
		},
		{
			10639,
			new CellPosition(10639, 10638, SourceData.Open)
		},
		{
			10640,
			new CellPosition(10640, 10637, SourceData.Close)
		},
		{
			10641,
			new CellPosition(10641, 10642, SourceData.Open)
		},
		{
			10642,
			new CellPosition(10642, 10641, SourceData.Close)
		},
		{
			10643,
			new CellPosition(10643, 10644, SourceData.Open)
		},
		{
			10644,
			new CellPosition(10644, 10643, SourceData.Close)
		},
		{
			10645,
			new CellPosition(10645, 10646, SourceData.Open)
		},
		{
			10646,
			new CellPosition(10646, 10645, SourceData.Close)
		},
		{
			10647,
			new CellPosition(10647, 10648, SourceData.Open)
		},
		{
			10648,
			new CellPosition(10648, 10647, SourceData.Close)
		},
		{
			10712,
			new CellPosition(10712, 10713, SourceData.Open)
		},
		{
			10713,
			new CellPosition(10713, 10712, SourceData.Close)
		},
		{
			10714,
			new CellPosition(10714, 10715, SourceData.Open)
		},
		{
			10715,
			new CellPosition(10715, 10714, SourceData.Close)
		},
		{
			10748,
			new CellPosition(10748, 10749, SourceData.Open)
		},
		{
			10749,
			new CellPosition(10749, 10748, SourceData.Close)
		},
		{
			11810,
			new CellPosition(11810, 11811, SourceData.Open)
		},
		{
			11811,
			new CellPosition(11811, 11810, SourceData.Close)
		},
		{
			11812,
			new CellPosition(11812, 11813, SourceData.Open)
		},
		{
			11813,
			new CellPosition(11813, 11812, SourceData.Close)
		},
		{
			11814,
			new CellPosition(11814, 11815, SourceData.Open)
		},
		{
			11815,
			new CellPosition(11815, 11814, SourceData.Close)
		},
		{
			11816,
			new CellPosition(11816, 11817, SourceData.Open)
		},
		{
			11817,
			new CellPosition(11817, 11816, SourceData.Close)
		},
		{
			12296,
			new CellPosition(12296, 12297, SourceData.Open)
		},
		{
			12297,
			new CellPosition(12297, 12296, SourceData.Close)
		},
		{
			12298,
			new CellPosition(12298, 12299, SourceData.Open)
		},
		{
			12299,
			new CellPosition(12299, 12298, SourceData.Close)
		},
		{
			12300,
			new CellPosition(12300, 12301, SourceData.Open)
		},
		{
			12301,
			new CellPosition(12301, 12300, SourceData.Close)
		},
		{
			12302,
			new CellPosition(12302, 12303, SourceData.Open)
		},
		{
			12303,
			new CellPosition(12303, 12302, SourceData.Close)
		},
		{
			12304,
			new CellPosition(12304, 12305, SourceData.Open)
		},
		{
			12305,
			new CellPosition(12305, 12304, SourceData.Close)
		},
		{
			12308,
			new CellPosition(12308, 12309, SourceData.Open)
		},
		{
			12309,
			new CellPosition(12309, 12308, SourceData.Close)
		},
		{
			12310,
			new CellPosition(12310, 12311, SourceData.Open)
		},
		{
			12311,
			new CellPosition(12311, 12310, SourceData.Close)
		},
		{
			12312,
			new CellPosition(12312, 12313, SourceData.Open)
		},
		{
			12313,
			new CellPosition(12313, 12312, SourceData.Close)
		},
		{
			12314,
			new CellPosition(12314, 12315, SourceData.Open)
		},
		{
			12315,
			new CellPosition(12315, 12314, SourceData.Close)
		},
		{
			65113,
			new CellPosition(65113, 65114, SourceData.Open)
		},
		{
			65114,
			new CellPosition(65114, 65113, SourceData.Close)
		},
		{
			65115,
			new CellPosition(65115, 65116, SourceData.Open)
		},
		{
			65116,
			new CellPosition(65116, 65115, SourceData.Close)
		},
		{
			65117,
			new CellPosition(65117, 65118, SourceData.Open)
		},
		{
			65118,
			new CellPosition(65118, 65117, SourceData.Close)
		},
		{
			65288,
			new CellPosition(65288, 65289, SourceData.Open)
		},
		{
			65289,
			new CellPosition(65289, 65288, SourceData.Close)
		},
		{
			65339,
			new CellPosition(65339, 65341, SourceData.Open)
		},
		{
			65341,
			new CellPosition(65341, 65339, SourceData.Close)
		},
		{
			65371,
			new CellPosition(65371, 65373, SourceData.Open)
		},
		{
			65373,
			new CellPosition(65373, 65371, SourceData.Close)
		},
		{
			65375,
			new CellPosition(65375, 65376, SourceData.Open)
		},
		{
			65376,
			new CellPosition(65376, 65375, SourceData.Close)
		},
		{
			65378,
			new CellPosition(65378, 65379, SourceData.Open)
		},
		{
			65379,
			new CellPosition(65379, 65378, SourceData.Close)
		}
	};
}
