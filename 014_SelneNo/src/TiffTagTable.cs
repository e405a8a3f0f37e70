/*
 * Two static lookups keyed by numeric tag id are built once, when the type is first used. One
 * gives each tag's expected type code and value count, and the other assigns tags to group 0, 1 or
 * 2. IsValidTag checks a tag's id, type and count against the definition map only. Both getters
 * hand out the shared dictionaries themselves, so a change made by any caller is seen by every
 * user.
 */
using System;
using System.Collections.Generic;
using SelneNo.Exif;
using SelneNo.FileFormats.Tiff;

internal sealed class TiffTagTable
{
	/// <summary>
	/// Maps a tag id to its group number, and GetTagCounts returns this map. Ids 273, 278, 279,
	/// 513, 514, 34665 and 34853 have definitions but no group, so lookups for them here fail.
	/// </summary>
	private static readonly Dictionary<ushort, int> tagGroups;

	/// <summary>
	/// Maps a tag id to its expected type code and value count.
	/// </summary>
	private static readonly Dictionary<ushort, TagInfo> tagDefinitions;

	static TiffTagTable()
	{
		// Count marking tags whose number of values is not fixed. IsValidTag accepts any count for
		// these tags.
		const int Variable = int.MaxValue;
		// Each entry is TagInfo(type, count): tag 258 expects type 3 with three values, and 306
		// expects type 2 with 20. A repeated key would make the initializer throw, and the type
		// would fail to initialize.
		Dictionary<ushort, TagInfo> definitions = new Dictionary<ushort, TagInfo>
		{
			{ 42240, new TagInfo(5, 1) },
			{ 41996, new TagInfo(3, 1) },
			{ 256, new TagInfo(4, 1) },
			{ 257, new TagInfo(4, 1) },
			{ 258, new TagInfo(3, 3) },
			{ 259, new TagInfo(3, 1) },
			{ 262, new TagInfo(3, 1) },
			{ 274, new TagInfo(3, 1) },
			{ 277, new TagInfo(3, 1) },
			{ 284, new TagInfo(3, 1) },
			{ 530, new TagInfo(3, 2) },
			{ 531, new TagInfo(3, 1) },
			{ 282, new TagInfo(5, 1) },
			{ 283, new TagInfo(5, 1) },
			{ 296, new TagInfo(3, 1) },
			{ 301, new TagInfo(3, 768) },
			{ 318, new TagInfo(5, 2) },
			{ 319, new TagInfo(5, 6) },
			{ 529, new TagInfo(5, 3) },
			{ 532, new TagInfo(5, 6) },
			{ 306, new TagInfo(2, 20) },
			{ 270, new TagInfo(2, Variable) },
			{ 271, new TagInfo(2, Variable) },
			{ 272, new TagInfo(2, Variable) },
			{ 305, new TagInfo(2, Variable) },
			{ 315, new TagInfo(2, Variable) },
			{ 33432, new TagInfo(2, Variable) },
			{ 36864, new TagInfo(7, 4) },
			{ 40960, new TagInfo(7, Variable) },
			{ 40961, new TagInfo(3, 1) },
			{ 37121, new TagInfo(7, 4) },
			{ 37122, new TagInfo(5, 1) },
			{ 37500, new TagInfo(7, Variable) },
			{ 37510, new TagInfo(2, Variable) },
			{ 40964, new TagInfo(2, 13) },
			{ 36867, new TagInfo(2, 20) },
			{ 36868, new TagInfo(2, 20) },
			{ 37520, new TagInfo(2, Variable) },
			{ 37521, new TagInfo(2, Variable) },
			{ 37522, new TagInfo(2, Variable) },
			{ 37377, new TagInfo(10, 1) },
			{ 37378, new TagInfo(5, 1) },
			{ 37379, new TagInfo(10, 1) },
			{ 37380, new TagInfo(10, 1) },
			{ 37381, new TagInfo(5, 1) },
			{ 33434, new TagInfo(5, 1) },
			{ 33437, new TagInfo(5, 1) },
			{ 34850, new TagInfo(3, 1) },
			{ 34852, new TagInfo(2, Variable) },
			{ 34855, new TagInfo(4, 1) },
			{ 34856, new TagInfo(7, Variable) },
			{ 37382, new TagInfo(5, 1) },
			{ 37383, new TagInfo(3, 1) },
			{ 37384, new TagInfo(3, 1) },
			{ 37385, new TagInfo(3, 1) },
			{ 37386, new TagInfo(5, 1) },
			{ 37396, new TagInfo(3, 4) },
			{ 41483, new TagInfo(5, 1) },
			{ 41484, new TagInfo(7, Variable) },
			{ 41486, new TagInfo(5, 1) },
			{ 41487, new TagInfo(5, 1) },
			{ 41488, new TagInfo(3, 1) },
			{ 41492, new TagInfo(3, 2) },
			{ 41493, new TagInfo(5, 1) },
			{ 41495, new TagInfo(3, 1) },
			{ 41728, new TagInfo(7, 1) },
			{ 41729, new TagInfo(7, 1) },
			{ 41730, new TagInfo(7, Variable) },
			{ 41985, new TagInfo(3, 1) },
			{ 41986, new TagInfo(3, 1) },
			{ 41987, new TagInfo(3, 1) },
			{ 41988, new TagInfo(5, 1) },
			{ 41989, new TagInfo(3, 1) },
			{ 41990, new TagInfo(3, 1) },
			{ 41991, new TagInfo(3, 1) },
			{ 41992, new TagInfo(3, 1) },
			{ 41993, new TagInfo(3, 1) },
			{ 41994, new TagInfo(3, 1) },
			{ 42016, new TagInfo(2, 33) },
			{ 0, new TagInfo(1, 4) },
			{ 1, new TagInfo(2, 2) },
			{ 2, new TagInfo(5, 3) },
			{ 3, new TagInfo(2, 2) },
			{ 4, new TagInfo(5, 3) },
			{ 5, new TagInfo(1, 1) },
			{ 6, new TagInfo(5, 1) },
			{ 7, new TagInfo(5, 3) },
			{ 8, new TagInfo(2, Variable) },
			{ 9, new TagInfo(2, 2) },
			{ 10, new TagInfo(2, 2) },
			{ 11, new TagInfo(5, 1) },
			{ 12, new TagInfo(2, 2) },
			{ 13, new TagInfo(5, 1) },
			{ 14, new TagInfo(2, 2) },
			{ 15, new TagInfo(5, 1) },
			{ 16, new TagInfo(2, 2) },
			{ 17, new TagInfo(5, 1) },
			{ 18, new TagInfo(2, Variable) },
			{ 19, new TagInfo(2, 2) },
			{ 20, new TagInfo(5, 3) },
			{ 21, new TagInfo(2, 2) },
			{ 22, new TagInfo(5, 3) },
			{ 24, new TagInfo(5, 1) },
			{ 23, new TagInfo(2, 2) },
			{ 26, new TagInfo(5, 1) },
			{ 25, new TagInfo(2, 2) },
			{ 27, new TagInfo(7, Variable) },
			{ 28, new TagInfo(7, Variable) },
			{ 30, new TagInfo(3, 1) },
			{ 29, new TagInfo(2, 11) },
			{ 273, new TagInfo(4, Variable) },
			{ 513, new TagInfo(4, 1) },
			{ 514, new TagInfo(4, 1) },
			{ 34665, new TagInfo(4, 1) },
			{ 34853, new TagInfo(4, 1) },
			{ 278, new TagInfo(4, 1) },
			{ 279, new TagInfo(4, Variable) },
			{ 40962, new TagInfo(4, 1) },
			{ 40963, new TagInfo(4, 1) },
			{ 34864, new TagInfo(3, 1) },
			{ 34865, new TagInfo(4, 1) },
			{ 34866, new TagInfo(4, 1) },
			{ 34867, new TagInfo(4, 1) },
			{ 34868, new TagInfo(4, 1) },
			{ 34869, new TagInfo(4, 1) },
			{ 41995, new TagInfo(7, Variable) },
			{ 42032, new TagInfo(2, Variable) },
			{ 42033, new TagInfo(2, Variable) },
			{ 42035, new TagInfo(2, Variable) },
			{ 42036, new TagInfo(2, Variable) },
			{ 42037, new TagInfo(2, Variable) },
			{ 42034, new TagInfo(5, 4) }
		};
		tagDefinitions = definitions;

		Dictionary<ushort, int> groups = new Dictionary<ushort, int>();
		// Group 0 holds ids from 256 up to 33432.
		AddGroup(groups, 0, new ushort[]
		{
			256, 257, 258, 259, 262, 274, 277, 284, 530, 531, 282, 283, 296, 301, 318, 319,
			529, 532, 306, 270, 271, 272, 305, 315, 33432
		});
		// Group 1 holds ids from 33434 up to 42240.
		AddGroup(groups, 1, new ushort[]
		{
			34864, 34865, 42240, 34866, 34867, 34868, 34869, 42032, 42033, 42035, 42036, 42037,
			42034, 36864, 40960, 40961, 40962, 40963, 37121, 37122, 37500, 37510, 40964, 36867,
			36868, 37520, 37521, 37522, 33434, 33437, 34850, 34852, 34855, 34856, 37377, 37378,
			37379, 37380, 37381, 37382, 37383, 37384, 37385, 37386, 37396, 41483, 41484, 41486, 41487,
			41488, 41492, 41493, 41495, 41728, 41729, 41730, 41985, 41986, 41987, 41988, 41989,
			41990, 41991, 41992, 41993, 41994, 41995, 41996, 42016
		});
		// Group 2 holds every id from 0 through 30.
		AddGroup(groups, 2, new ushort[]
		{
			6, 5, 28, 11, 29, 24, 23, 26, 25, 20, 19, 22, 21, 30, 17, 16, 2, 1, 4, 3, 18, 10,
			27, 8, 13, 12, 9, 7, 15, 14, 0
		});
		// Assigned only after all three groups are added, so the field never holds a partly filled
		// map.
		tagGroups = groups;
	}

	private static void AddGroup(Dictionary<ushort, int> groups, int group, ushort[] tags)
	{
		foreach (ushort tag in tags)
		{
			// Add throws on a repeated id, so each tag may belong to at most one group.
			groups.Add(tag, group);
		}
	}

	public static Dictionary<ushort, int> GetTagCounts()
	{
		return tagGroups;
	}

	public static Dictionary<ushort, TagInfo> GetTagDefinitions()
	{
		return tagDefinitions;
	}

	/// <summary>
	/// A tag passes only if its id is a defined ExifProperties value, its value is not null, the
	/// table has a definition for it and its type matches. The count must then equal the defined
	/// count, unless the defined count is 0 or int.MaxValue.
	/// </summary>
	public static bool IsValidTag(TiffDataType tag)
	{
		// Ids that are in the table but not in ExifProperties fail here, before any lookup.
		if (!Enum.IsDefined(typeof(ExifProperties), tag.Id))
		{
			return false;
		}
		TagInfo info;
		// A null value fails even when the id, type and count would match.
		if (tag.Value != null)
		{
			// If 306 is an ExifProperties value, a tag 306 of type 2 passes with 20 values and
			// fails with 19. The same tag with type 3 fails on the type check.
			if (tagDefinitions.TryGetValue(tag.Id, out info) && info.Type == (ushort)tag.TagType)
			{
				// Definitions with the variable count (int.MaxValue) accept any count; others must
				// match exactly; for example, tag 258 needs three values.
				return tag.Count == (uint)info.Count || info.Count == 0
					|| info.Count == int.MaxValue;
			}
		}
		// Reached for a null value, an id with no definition, or a type mismatch.
		return false;
	}

	/// <summary>
	/// Expected type code and value count for one tag id.
	/// </summary>
	internal struct TagInfo
	{
		/// <summary>
		/// Cast to uint when compared with the tag's count. The variable marker int.MaxValue keeps
		/// its value under that cast.
		/// </summary>
		public int Count;

		/// <summary>
		/// Compared with the tag's TagType cast to ushort.
		/// </summary>
		public int Type;

		public TagInfo(int type, int count)
		{
			Type = type;
			Count = count;
		}
	}
}
