/*
 * Holds two static lookup tables for EXIF and TIFF tag ids, and a check built on them. One table
 * maps each listed tag id to a group index of 0, 1 or 2; the other maps tag ids to a TagInfo
 * giving the expected data type id and value count. IsValidTagData accepts a tag value only if its
 * id is defined in ExifProperties, appears in the type table, has a non-null value, carries the
 * matching type and has an allowed count. Both tables are built once, when the type is first used,
 * and are then handed out by reference; there is no instance state.
 */
using System;
using System.Collections.Generic;
using ZenviNor.Exif;
using ZenviNor.FileFormats.Tiff;

/// <summary>
/// Represents a reference collection of the list of ID tag numbers
/// </summary>
internal sealed class TiffTagTable
{
    /// <summary>
    /// Pairs a tag's expected data type id with its expected value count. Because this is a struct,
    /// a default TagInfo has both fields at zero, and a zero ExpectedCount makes IsValidTagData
    /// accept any count.
    /// </summary>
    internal struct TagInfo
    {
        /// <summary>
        /// An exact count the value must match, or zero or int.MaxValue (variable-length tags) for
        /// any count.
        /// </summary>
        public int ExpectedCount;
        /// <summary>
        /// Tag data type (see <see cref="ZenviNor.Exif.ExifDataTypes" />)
        /// </summary>
        public int TypeId;

        /// <summary>
        /// The argument order is type id first, count second, so new TagInfo(5, 3) means type 5
        /// with exactly 3 values.
        /// </summary>
        public TagInfo(int typeId, int count)
        {
            this.TypeId = typeId;
            this.ExpectedCount = count;
        }
    }

    /// <summary>
    /// List of available tags along with the index of the group each tag belongs to
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<ushort, int> tagGroups = new System.Collections.Generic.Dictionary<ushort, int>
        {
            { 0x0100, 0 },
            { 0x0101, 0 },
            { 0x0102, 0 },
            { 0x0103, 0 },
            { 0x0106, 0 },
            { 0x0112, 0 },
            { 0x0115, 0 },
            { 0x011C, 0 },
            { 0x0212, 0 },
            { 0x0213, 0 },
            { 0x011A, 0 },
            { 0x011B, 0 },
            { 0x0128, 0 },
            { 0x012D, 0 },
            { 0x013E, 0 },
            { 0x013F, 0 },
            { 0x0211, 0 },
            { 0x0214, 0 },
            { 0x0132, 0 },
            { 0x010E, 0 },
            { 0x010F, 0 },
            { 0x0110, 0 },
            { 0x0131, 0 },
            { 0x013B, 0 },
            { 0x8298, 0 },

            { 0x8830, 1 },
            { 0x8831, 1 },
            { 0xA500, 1 },
            { 0x8832, 1 },
            { 0x8833, 1 },
            { 0x8834, 1 },
            { 0x8835, 1 },
            { 42032, 1 },
            { 42033, 1 },
            { 42035, 1 },
            { 42036, 1 },
            { 42037, 1 },
            { 42034, 1 },
            { 0x9000, 1 },
            { 0xA000, 1 },
            { 0xA001, 1 },
            { 0xA002, 1 },
            { 0xA003, 1 },
            { 0x9101, 1 },
            { 0x9102, 1 },
            { 0x927C, 1 },
            { 0x9286, 1 },
            { 0xA004, 1 },
            { 0x9003, 1 },
            { 0x9004, 1 },
            { 0x9290, 1 },
            { 0x9291, 1 },
            { 0x9292, 1 },
            { 0x829A, 1 },
            { 0x829D, 1 },
            { 0x8822, 1 },
            { 0x8824, 1 },
            { 0x8827, 1 },
            { 0x8828, 1 },
            { 0x9201, 1 },
            { 0x9202, 1 },
            { 0x9203, 1 },
            { 0x9204, 1 },
            { 0x9205, 1 },
            { 0x9206, 1 },
            { 0x9207, 1 },
            { 0x9208, 1 },
            { 0x9209, 1 },
            { 0x920A, 1 },
            { 0x9214, 1 },
            { 0xA20C, 1 },
            { 0xA20E, 1 },
            { 0xA20F, 1 },
            { 0xA210, 1 },
            { 0xA214, 1 },
            { 0xA215, 1 },
            { 0xA217, 1 },
            { 0xA300, 1 },
            { 0xA301, 1 },
            { 0xA302, 1 },
            { 0xA401, 1 },
            { 0xA402, 1 },
            { 0xA403, 1 },
            { 0xA404, 1 },
            { 0xA405, 1 },
            { 0xA406, 1 },
            { 0xA407, 1 },
            { 0xA408, 1 },
            { 0xA409, 1 },
            { 0xA40A, 1 },
            { 0xA40B, 1 },
            { 0xA40C, 1 },
            { 0xA420, 1 },

            { 0x0006, 2 },
            { 0x0005, 2 },
            { 0x001C, 2 },
            { 0x000B, 2 },
            { 0x001D, 2 },
            { 0x0018, 2 },
            { 0x0017, 2 },
            { 0x001A, 2 },
            { 0x0019, 2 },
            { 0x0014, 2 },
            { 0x0013, 2 },
            { 0x0016, 2 },
            { 0x0015, 2 },
            { 0x001E, 2 },
            { 0x0011, 2 },
            { 0x0010, 2 },
            { 0x0002, 2 },
            { 0x0001, 2 },
            { 0x0004, 2 },
            { 0x0003, 2 },
            { 0x0012, 2 },
            { 0x000A, 2 },
            { 0x001B, 2 },
            { 0x0008, 2 },
            { 0x000D, 2 },
            { 0x000C, 2 },
            { 0x0009, 2 },
            { 0x0007, 2 },
            { 0x000F, 2 },
            { 0x000E, 2 },
            { 0x0000, 2 },
        };

    /// <summary>
    /// Keyed by tag id and set once by the static constructor; the field is readonly, but the
    /// dictionary it points to stays mutable.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<ushort, TagInfo> tagInfos;

    /// <summary>
    /// Runs once, before the first use of any static member, and after the tagGroups field
    /// initializer has run; if anything here threw, every later use of TiffTagTable would throw
    /// TypeInitializationException.
    /// </summary>
    static TiffTagTable()
    {
        // Collection-initializer entries go through Dictionary.Add, so a repeated key would throw
        // during type initialization, and the same holds for tagGroups. The decimal keys 42032 to
        // 42037 are 0xA430 to 0xA435. This table also covers ids with no group entry, for example
        // 0x0111, 0x0117, 0x8769 and 0xA20B.
        System.Collections.Generic.Dictionary<ushort, TiffTagTable.TagInfo> infos = new Dictionary<ushort, TagInfo>
        {
            {0xA500, new TagInfo(5, 1)},
            {0xA40C, new TagInfo(3, 1)},
            {0x0100, new TagInfo(4, 1)},
            {0x0101, new TagInfo(4, 1)},
            {0x0102, new TagInfo(3, 3)},
            {0x0103, new TagInfo(3, 1)},
            {0x0106, new TagInfo(3, 1)},
            {0x0112, new TagInfo(3, 1)},
            {0x0115, new TagInfo(3, 1)},
            {0x011C, new TagInfo(3, 1)},
            {0x0212, new TagInfo(3, 2)},
            {0x0213, new TagInfo(3, 1)},
            {0x011A, new TagInfo(5, 1)},
            {0x011B, new TagInfo(5, 1)},
            {0x0128, new TagInfo(3, 1)},
            {0x012D, new TagInfo(3, 0x300)},
            {0x013E, new TagInfo(5, 2)},
            {0x013F, new TagInfo(5, 6)},
            {0x0211, new TagInfo(5, 3)},
            {0x0214, new TagInfo(5, 6)},
            {0x0132, new TagInfo(2, 20)},
            {0x010E, new TagInfo(2, int.MaxValue)},
            {0x010F, new TagInfo(2, int.MaxValue)},
            {0x0110, new TagInfo(2, int.MaxValue)},
            {0x0131, new TagInfo(2, int.MaxValue)},
            {0x013B, new TagInfo(2, int.MaxValue)},
            {0x8298, new TagInfo(2, int.MaxValue)},
            {0x9000, new TagInfo(7, 4)},
            {0xA000, new TagInfo(7, int.MaxValue)},
            {0xA001, new TagInfo(3, 1)},
            {0x9101, new TagInfo(7, 4)},
            {0x9102, new TagInfo(5, 1)},
            {0x927C, new TagInfo(7, int.MaxValue)},
            {0x9286, new TagInfo(2, int.MaxValue)},
            {0xA004, new TagInfo(2, 13)},
            {0x9003, new TagInfo(2, 20)},
            {0x9004, new TagInfo(2, 20)},
            {0x9290, new TagInfo(2, int.MaxValue)},
            {0x9291, new TagInfo(2, int.MaxValue)},
            {0x9292, new TagInfo(2, int.MaxValue)},
            {0x9201, new TagInfo(10, 1)},
            {0x9202, new TagInfo(5, 1)},
            {0x9203, new TagInfo(10, 1)},
            {0x9204, new TagInfo(10, 1)},
            {0x9205, new TagInfo(5, 1)},
            {0x829A, new TagInfo(5, 1)},
            {0x829D, new TagInfo(5, 1)},
            {0x8822, new TagInfo(3, 1)},
            {0x8824, new TagInfo(2, int.MaxValue)},
            {0x8827, new TagInfo(4, 1)},
            {0x8828, new TagInfo(7, int.MaxValue)},
            {0x9206, new TagInfo(5, 1)},
            {0x9207, new TagInfo(3, 1)},
            {0x9208, new TagInfo(3, 1)},
            {0x9209, new TagInfo(3, 1)},
            {0x920A, new TagInfo(5, 1)},
            {0x9214, new TagInfo(3, 4)},
            {0xA20B, new TagInfo(5, 1)},
            {0xA20C, new TagInfo(7, int.MaxValue)},
            {0xA20E, new TagInfo(5, 1)},
            {0xA20F, new TagInfo(5, 1)},
            {0xA210, new TagInfo(3, 1)},
            {0xA214, new TagInfo(3, 2)},
            {0xA215, new TagInfo(5, 1)},
            {0xA217, new TagInfo(3, 1)},
            {0xA300, new TagInfo(7, 1)},
            {0xA301, new TagInfo(7, 1)},
            {0xA302, new TagInfo(7, int.MaxValue)},
            {0xA401, new TagInfo(3, 1)},
            {0xA402, new TagInfo(3, 1)},
            {0xA403, new TagInfo(3, 1)},
            {0xA404, new TagInfo(5, 1)},
            {0xA405, new TagInfo(3, 1)},
            {0xA406, new TagInfo(3, 1)},
            {0xA407, new TagInfo(3, 1)},
            {0xA408, new TagInfo(3, 1)},
            {0xA409, new TagInfo(3, 1)},
            {0xA40A, new TagInfo(3, 1)},
            {0xA420, new TagInfo(2, 33)},
            {0x0000, new TagInfo(1, 4)},
            {0x0001, new TagInfo(2, 2)},
            {0x0002, new TagInfo(5, 3)},
            {0x0003, new TagInfo(2, 2)},
            {0x0004, new TagInfo(5, 3)},
            {0x0005, new TagInfo(1, 1)},
            {0x0006, new TagInfo(5, 1)},
            {0x0007, new TagInfo(5, 3)},
            {0x0008, new TagInfo(2, int.MaxValue)},
            {0x0009, new TagInfo(2, 2)},
            {0x000A, new TagInfo(2, 2)},
            {0x000B, new TagInfo(5, 1)},
            {0x000C, new TagInfo(2, 2)},
            {0x000D, new TagInfo(5, 1)},
            {0x000E, new TagInfo(2, 2)},
            {0x000F, new TagInfo(2, 1)},
            {0x0010, new TagInfo(2, 2)},
            {0x0011, new TagInfo(5, 1)},
            {0x0012, new TagInfo(2, int.MaxValue)},
            {0x0013, new TagInfo(2, 2)},
            {0x0014, new TagInfo(5, 3)},
            {0x0015, new TagInfo(2, 2)},
            {0x0016, new TagInfo(5, 3)},
            {0x0018, new TagInfo(5, 1)},
            {0x0017, new TagInfo(2, 2)},
            {0x001A, new TagInfo(5, 1)},
            {0x0019, new TagInfo(2, 2)},
            {0x001B, new TagInfo(7, int.MaxValue)},
            {0x001C, new TagInfo(7, int.MaxValue)},
            {0x001E, new TagInfo(3, 1)},
            {0x001D, new TagInfo(2, 11)},
            {0x0111, new TagInfo(4, int.MaxValue)},
            {0x0201, new TagInfo(4, 1)},
            {0x0202, new TagInfo(4, 1)},
            {0x8769, new TagInfo(4, 1)},
            {0x8825, new TagInfo(4, 1)},
            {0x0116, new TagInfo(4, 1)},
            {0x0117, new TagInfo(4, int.MaxValue)},
            {0xA002, new TagInfo(4, 1)},
            {0xA003, new TagInfo(4, 1)},
            {0x8830, new TagInfo(3, 1)},
            {0x8831, new TagInfo(4, 1)},
            {0x8832, new TagInfo(4, 1)},
            {0x8833, new TagInfo(4, 1)},
            {0x8834, new TagInfo(4, 1)},
            {0x8835, new TagInfo(4, 1)},
            {0xA40B, new TagInfo(7, int.MaxValue)},
            {42032, new TagInfo(2, int.MaxValue)},
            {42033, new TagInfo(2, int.MaxValue)},
            {42035, new TagInfo(2, int.MaxValue)},
            {42036, new TagInfo(2, int.MaxValue)},
            {42037, new TagInfo(2, int.MaxValue)},
            {42034, new TagInfo(5, 4)},
        };
        // The field receives the dictionary only after every entry has been added.
        tagInfos = infos;
    }

    /// <summary>
    /// Gets list of available tags along with the index of the group each tag belongs to
    /// </summary>
    /// <returns>Dictionary of tag ID-group index</returns>
    public static System.Collections.Generic.Dictionary<ushort, int> GetTagGroups()
    {
        // Returns the shared dictionary, not a copy, so a change made by one caller is seen by
        // every later caller. The groups fall into id ranges: group 0 holds ids from 0x0100 to
        // 0x8298, group 1 ids from 0x829A to 0xA500, and group 2 the contiguous run 0x0000 to
        // 0x001E. For example, 0x0112 is in group 0, 0x9003 in group 1 and 0x0005 in group 2.
        return tagGroups;
    }

    /// <summary>
    /// Gets list of available tags for EXIF data along with the size of tag value in count
    /// and tag data type
    /// </summary>
    /// <returns>Dictionary of tag ID-tag info</returns>
    public static System.Collections.Generic.Dictionary<ushort, TagInfo> GetTagInfos()
    {
        // This is the same instance that IsValidTagData reads, so editing an entry through this
        // result changes what that check accepts.
        return tagInfos;
    }

    /// <summary>
    /// Check if tag data has valid type count.
    /// </summary>
    /// <param name="tiffValue">Tag data instance</param>
    /// <returns>True if data has valid type count, false otherwise</returns>
    public static bool IsValidTagData(TiffDataType tiffValue)
    {
        // An id that is not a defined ExifProperties value is rejected before either table is
        // consulted, even when tagInfos has an entry for it.
        if (!System.Enum.IsDefined(typeof(ExifProperties), tiffValue.Id))
        {
            return false;
        }
        // Exclude unknown tags
        if (tiffValue.Value != null && tagInfos.ContainsKey(tiffValue.Id))
        {
            int typeId = tagInfos[tiffValue.Id].TypeId;
            // TagType is cast to ushort and compared with the stored int type id. On a mismatch
            // the count check is skipped and the method returns false, so a type-4 value for
            // 0x0102, whose stored type is 3, fails even with a count of 3.
            if (typeId == (ushort)tiffValue.TagType)
            {
                // The count comparison is done in long so a large unsigned count cannot wrap
                // around; an ExpectedCount of zero or int.MaxValue accepts any count.
                int expectedCount = tagInfos[tiffValue.Id].ExpectedCount;
                // Worked cases: 0x0102 stores count 3, so count 3 passes and count 1 fails; 0x012D
                // stores 0x300, so only 768 values pass; 0x010E stores int.MaxValue, so a type-2
                // value passes with any count.
                return (long)tiffValue.Count == expectedCount ||
                expectedCount == 0 ||
                expectedCount == int.MaxValue;
            }
        }
        // Reached for a null Value, an id missing from tagInfos, or a type mismatch; a count
        // mismatch returns false from the expression above instead.
        return false;
    }
}
