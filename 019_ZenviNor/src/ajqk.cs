/*
 * Looks up fixed size records by numeric id, in a normal table and a flipped table, and maps small
 * ids to brush kinds. It also finds the record whose ratio best covers a given width and height.
 * The ratio index _Sizes is filled from both tables on the first FindMarkerByRatio call and reused
 * by later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed class
	MarkerCatalog
{
    private static IDictionary<int, CadStyleRecord> entries = new Dictionary<int, CadStyleRecord>
	{
		{
			1,
			new CadStyleRecord(1, ResourceStrings2.GetString(-922789651), 2175, 3150, 2025, 3150, 75, 0, 50, 150, false)
		},

		{
			2,
			new CadStyleRecord(2, ResourceStrings2.GetString(-922789635), 2550, 3300, 2400, 3300, 75, 0, 50, 150, false)
		},

		{
			3,
			new CadStyleRecord(3, ResourceStrings2.GetString(-922789696), 2550, 4200, 2400, 4200, 75, 0, 50, 150, false)
		},

		{
			6,
			new CadStyleRecord(6, ResourceStrings2.GetString(-922789676), 3300, 5100, 3150, 5100, 75, 0, 50, 150, false)
		},

		{
			11,
			new CadStyleRecord(11, ResourceStrings2.GetString(-922789721), 2149, 3035, 1999, 3035, 75, 0, 50, 150, false)
		},

		{
			26,
			new CadStyleRecord(26, ResourceStrings2.GetString(-923294195), 2480, 3507, 2338, 3507, 71, 0, 50, 150, false)
		},

		{
			27,
			new CadStyleRecord(27, ResourceStrings2.GetString(-923294202), 3507, 4960, 3365, 4960, 71, 0, 50, 150, false)
		},

		{
			80,
			new CadStyleRecord(80, ResourceStrings2.GetString(-922789718), 1162, 2250, 1012, 2250, 75, 0, 50, 150, false)
		},

		{
			81,
			new CadStyleRecord(81, ResourceStrings2.GetString(-922789700), 1237, 2850, 1087, 2850, 75, 0, 50, 150, false)
		},

		{
			90,
			new CadStyleRecord(90, ResourceStrings2.GetString(-922789745), 1299, 2598, 1157, 2598, 71, 0, 50, 150, false)
		},

		{
			91,
			new CadStyleRecord(91, ResourceStrings2.GetString(-922789738), 1913, 2704, 1771, 2704, 71, 0, 50, 150, false)
		},

		{
			100,
			new CadStyleRecord(100, ResourceStrings2.GetString(-923293782), 2078, 2952, 1936, 2952, 71, 0, 50, 150, false)
		}
	};

    /// <summary>
    /// Same ids and names as entries, with the first two numbers swapped, other numbers changed and
    /// the last flag set to true.
    /// </summary>
    private static IDictionary<int, CadStyleRecord> flippedEntries = new Dictionary<int, CadStyleRecord>
	{
		{
			1,
			new CadStyleRecord(1, ResourceStrings2.GetString(-922789651), 3150, 2175, 3030, 2175, 60, 0, 50, 150, true)
		},

		{
			2,
			new CadStyleRecord(2, ResourceStrings2.GetString(-922789635), 3300, 2550, 3180, 2550, 60, 0, 50, 150, true)
		},

		{
			3,
			new CadStyleRecord(3, ResourceStrings2.GetString(-922789696), 4200, 2550, 4080, 2550, 60, 0, 50, 150, true)
		},

		{
			6,
			new CadStyleRecord(6, ResourceStrings2.GetString(-922789676), 5100, 3300, 4980, 3300, 60, 0, 50, 150, true)
		},

		{
			11,
			new CadStyleRecord(11, ResourceStrings2.GetString(-922789721), 3035, 2149, 2915, 2149, 60, 0, 50, 150, true)
		},

		{
			26,
			new CadStyleRecord(26, ResourceStrings2.GetString(-923294195), 3507, 2480, 3389, 2480, 59, 0, 50, 150, true)
		},

		{
			27,
			new CadStyleRecord(27, ResourceStrings2.GetString(-923294202), 4960, 3507, 4842, 3507, 59, 0, 50, 150, true)
		},

		{
			80,
			new CadStyleRecord(80, ResourceStrings2.GetString(-922789718), 2250, 1162, 2130, 1162, 60, 0, 50, 150, true)
		},

		{
			81,
			new CadStyleRecord(81, ResourceStrings2.GetString(-922789700), 2850, 1237, 2730, 1237, 60, 0, 50, 150, true)
		},

		{
			90,
			new CadStyleRecord(90, ResourceStrings2.GetString(-922789745), 2598, 1299, 2480, 1299, 59, 0, 50, 150, true)
		},

		{
			91,
			new CadStyleRecord(91, ResourceStrings2.GetString(-922789738), 2704, 1913, 2586, 1913, 59, 0, 50, 150, true)
		},

		{
			100,
			new CadStyleRecord(100, ResourceStrings2.GetString(-923293782), 2952, 2078, 2834, 2078, 59, 0, 50, 150, true)
		}
	};

    private static IDictionary<int, ArrowKind> arrowKinds = new Dictionary<int, ArrowKind>
	{
		{
			0, ArrowKind.BS_SOLID
		},
		{
			1, ArrowKind.BS_NULL
		},
		{
			2, ArrowKind.BS_DIBPATTERN8X8
		},
		{
			3, ArrowKind.BS_PATTERN8X8
		},
		{
			4, ArrowKind.BS_DIBPATTERNPT
		},
		{
			5, ArrowKind.BS_DIBPATTERN
		},
		{
			6, ArrowKind.BS_HATCHED
		}
	};

    /// <summary>
    /// Unknown ids throw KeyNotFoundException from the dictionary indexer.
    /// </summary>
    public static CadStyleRecord GetMarker(int id, bool flipped)
    {
	    if(flipped)
			return flippedEntries[id];

		return entries[id];
	}

    public static CadStyleRecord GetMarker(int id, int wmfPageHeight)
    {
	    // Odd page heights select the flipped table. A negative odd height leaves a remainder of
	    // -1 and so selects the normal one.
	    bool flipped = wmfPageHeight%2 == 1;
		return GetMarker(id, flipped);
	}

	public static int GetArrowKind(int id)
	{
		// Ids above 19 give 4, ids 0 to 6 give their table kind cast to int, and ids 7 to 19 give
		// -1.
		int arrowKind = -1;
		if (id > 19)
			arrowKind = 4;
		else if (id < arrowKinds.Count)
			arrowKind = (int)arrowKinds[id];
		return arrowKind;
	}

    public static AffineMatrix8 CreatePath(int angle)
    {
        // Returns a fresh matrix with the rotation by angle appended.
        var brush = new AffineMatrix8();
        brush.Rotate(angle, MatrixOrder.Append);
        return brush;
    }

	public static CadStyleRecord FindMarkerByRatio(int width, int height)
	{
		if (_Sizes.Count == 0)
		{
			CreateSizesForEmf();
		}

		// A zero height gives an infinite or NaN ratio, which is not at or below any finite key,
		// so the last entry is returned.
		float ratio = (float)width / (float)height;

		float key = 0;
		CadStyleRecord size = null;
		// Keys come in ascending order, so the loop stops at the smallest key not below the ratio.
		// If no key qualifies, the largest entry is returned, and the result is null only when
		// _Sizes is empty. Example: keys 0.5, 0.75 and 1.4 give the 0.75 entry for ratio 0.7 and
		// the 1.4 entry for ratio 2.
		foreach (var sKey in _Sizes.Keys)
		{
			key = sKey;
			size = _Sizes[key];
			if (ratio <= key)
			{
				break;
			}
		}

		return size;
	}

	private static void CreateSizesForEmf()
	{
		CadStyleRecord size = null;

		foreach (int s in entries.Keys)
		{
			size = entries[s];
			// Each record is keyed by GetAlpha()/GetHeight(); SortedList.Add throws if two records
			// produce the same key.
			float wmfRatio = size.GetAlpha() / size.GetHeight();
			_Sizes.Add(wmfRatio, size);
		}

		foreach (int s in flippedEntries.Keys)
		{
			size = flippedEntries[s];
			float wmfRatio = size.GetAlpha() / size.GetHeight();
			_Sizes.Add(wmfRatio, size);
		}
	}

	/// <summary>
	/// Ratio index sorted ascending, empty until CreateSizesForEmf fills it.
	/// </summary>
	private static System.Collections.Generic.SortedList<float, CadStyleRecord> _Sizes = new System.Collections.Generic.SortedList<float, CadStyleRecord>();
}
