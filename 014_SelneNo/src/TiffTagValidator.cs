/*
 * Holds two fixed tables keyed by 16-bit tag id, both built once in the static constructor:
 * tagSpecs gives each tag's expected data type and component count, and tagKinds gives each tag a
 * group number. IsValidEntry checks an entry against the ExifProperties enum, then against
 * tagSpecs, and accepts it only when its value is set, its type equals the spec's and its count
 * fits. The getters return the static dictionaries themselves, not copies.
 */
using SelneNo.Exif;
using SelneNo.FileFormats.Tiff;
using System;
using System.Collections.Generic;

// TIFF EXIF Tags identifiers
internal sealed class TiffTagValidator
{
    /// <summary>
    /// Group per tag: 0 for ids under the TIFF heading, 1 for EXIF and 2 for GPS; 42240 and 41996,
    /// listed with the TIFF specs, are group 1 here. It covers fewer tags than tagSpecs: 273, 278,
    /// 279, 513, 514, 34665 and 34853 have no entry, so readers must handle a missing key.
    /// </summary>
    private static readonly Dictionary<ushort, int> tagKinds;
    /// <summary>
    /// Spec per tag id; a tag missing here never passes IsValidEntry.
    /// </summary>
    private static readonly Dictionary<ushort, TagSpec> tagSpecs;
    static TiffTagValidator()
    {
        // Collection initializers call Add, so a repeated tag id would throw ArgumentException in
        // the static constructor, and every use of the type would then fail with
        // TypeInitializationException.
        tagSpecs = new Dictionary<ushort, TagSpec>()
        {
            // TIFF tags
            { 42240, new TagSpec(5, 1) }, { 41996, new TagSpec(3, 1) }, { 256, new TagSpec(4, 1) }, { 257, new TagSpec(4, 1) }, { 258, new TagSpec(3, 3) }, { 259, new TagSpec(3, 1) }, { 262, new TagSpec(3, 1) }, { 274, new TagSpec(3, 1) }, { 277, new TagSpec(3, 1) }, { 284, new TagSpec(3, 1) }, { 530, new TagSpec(3, 2) }, { 531, new TagSpec(3, 1) }, { 282, new TagSpec(5, 1) }, { 283, new TagSpec(5, 1) }, { 296, new TagSpec(3, 1) }, { 301, new TagSpec(3, 768) }, { 318, new TagSpec(5, 2) }, { 319, new TagSpec(5, 6) }, { 529, new TagSpec(5, 3) }, { 532, new TagSpec(5, 6) }, { 306, new TagSpec(2, 20) }, { 270, new TagSpec(2, int.MaxValue) }, { 271, new TagSpec(2, int.MaxValue) }, { 272, new TagSpec(2, int.MaxValue) }, { 305, new TagSpec(2, int.MaxValue) }, { 315, new TagSpec(2, int.MaxValue) }, { 33432, new TagSpec(2, int.MaxValue) },
            // EXIF tags
            { 36864, new TagSpec(7, 4) }, { 40960, new TagSpec(7, int.MaxValue) }, { 40961, new TagSpec(3, 1) }, { 37121, new TagSpec(7, 4) }, { 37122, new TagSpec(5, 1) }, { 37500, new TagSpec(7, int.MaxValue) }, { 37510, new TagSpec(2, int.MaxValue) }, { 40964, new TagSpec(2, 13) }, { 36867, new TagSpec(2, 20) }, { 36868, new TagSpec(2, 20) }, { 37520, new TagSpec(2, int.MaxValue) }, { 37521, new TagSpec(2, int.MaxValue) }, { 37522, new TagSpec(2, int.MaxValue) }, { 37377, new TagSpec(10, 1) }, { 37378, new TagSpec(5, 1) }, { 37379, new TagSpec(10, 1) }, { 37380, new TagSpec(10, 1) }, { 37381, new TagSpec(5, 1) }, { 33434, new TagSpec(5, 1) }, { 33437, new TagSpec(5, 1) }, { 34850, new TagSpec(3, 1) }, { 34852, new TagSpec(2, int.MaxValue) }, { 34855, new TagSpec(4, 1) }, { 34856, new TagSpec(7, int.MaxValue) }, { 37382, new TagSpec(5, 1) }, { 37383, new TagSpec(3, 1) }, { 37384, new TagSpec(3, 1) }, { 37385, new TagSpec(3, 1) }, { 37386, new TagSpec(5, 1) }, { 37396, new TagSpec(3, 4) }, { 41483, new TagSpec(5, 1) }, { 41484, new TagSpec(7, int.MaxValue) }, { 41486, new TagSpec(5, 1) }, { 41487, new TagSpec(5, 1) }, { 41488, new TagSpec(3, 1) }, { 41492, new TagSpec(3, 2) }, { 41493, new TagSpec(5, 1) }, { 41495, new TagSpec(3, 1) }, { 41728, new TagSpec(7, 1) }, { 41729, new TagSpec(7, 1) }, { 41730, new TagSpec(7, int.MaxValue) }, { 41985, new TagSpec(3, 1) }, { 41986, new TagSpec(3, 1) }, { 41987, new TagSpec(3, 1) }, { 41988, new TagSpec(5, 1) }, { 41989, new TagSpec(3, 1) }, { 41990, new TagSpec(3, 1) }, { 41991, new TagSpec(3, 1) }, { 41992, new TagSpec(3, 1) }, { 41993, new TagSpec(3, 1) }, { 41994, new TagSpec(3, 1) }, { 42016, new TagSpec(2, 33) },
            // GPS tags
            { 0, new TagSpec(1, 4) }, { 1, new TagSpec(2, 2) }, { 2, new TagSpec(5, 3) }, { 3, new TagSpec(2, 2) }, { 4, new TagSpec(5, 3) }, { 5, new TagSpec(1, 1) }, { 6, new TagSpec(5, 1) }, { 7, new TagSpec(5, 3) }, { 8, new TagSpec(2, int.MaxValue) }, { 9, new TagSpec(2, 2) }, { 10, new TagSpec(2, 2) }, { 11, new TagSpec(5, 1) }, { 12, new TagSpec(2, 2) }, { 13, new TagSpec(5, 1) }, { 14, new TagSpec(2, 2) }, { 15, new TagSpec(5, 1) }, { 16, new TagSpec(2, 2) }, { 17, new TagSpec(5, 1) }, { 18, new TagSpec(2, int.MaxValue) }, { 19, new TagSpec(2, 2) }, { 20, new TagSpec(5, 3) }, { 21, new TagSpec(2, 2) }, { 22, new TagSpec(5, 3) }, { 24, new TagSpec(5, 1) }, { 23, new TagSpec(2, 2) }, { 26, new TagSpec(5, 1) }, { 25, new TagSpec(2, 2) }, { 27, new TagSpec(7, int.MaxValue) }, { 28, new TagSpec(7, int.MaxValue) }, { 30, new TagSpec(3, 1) }, { 29, new TagSpec(2, 11) },
            // Other tags
            { 273, new TagSpec(4, int.MaxValue) }, { 513, new TagSpec(4, 1) }, { 514, new TagSpec(4, 1) }, { 34665, new TagSpec(4, 1) }, { 34853, new TagSpec(4, 1) }, { 278, new TagSpec(4, 1) }, { 279, new TagSpec(4, int.MaxValue) }, { 40962, new TagSpec(4, 1) }, { 40963, new TagSpec(4, 1) }, { 34864, new TagSpec(3, 1) }, { 34865, new TagSpec(4, 1) }, { 34866, new TagSpec(4, 1) }, { 34867, new TagSpec(4, 1) }, { 34868, new TagSpec(4, 1) }, { 34869, new TagSpec(4, 1) }, { 41995, new TagSpec(7, int.MaxValue) }, { 42032, new TagSpec(2, int.MaxValue) }, { 42033, new TagSpec(2, int.MaxValue) }, { 42035, new TagSpec(2, int.MaxValue) }, { 42036, new TagSpec(2, int.MaxValue) }, { 42037, new TagSpec(2, int.MaxValue) }, { 42034, new TagSpec(5, 4) }
        };

        // The same Add rule holds here; the GPS ids 0 to 30 cannot clash with the TIFF and EXIF
        // ids, which all lie above 255.
        tagKinds = new System.Collections.Generic.Dictionary<ushort, int>()
        {
            // TIFF tags
            { 256, 0 }, { 257, 0 }, { 258, 0 }, { 259, 0 }, { 262, 0 }, { 274, 0 }, { 277, 0 }, { 284, 0 }, { 530, 0 }, { 531, 0 }, { 282, 0 }, { 283, 0 }, { 296, 0 }, { 301, 0 }, { 318, 0 }, { 319, 0 }, { 529, 0 }, { 532, 0 }, { 306, 0 }, { 270, 0 }, { 271, 0 }, { 272, 0 }, { 305, 0 }, { 315, 0 }, { 33432, 0 },
            // EXIF tags
            {34864,1}, {34865,1}, {42240,1}, {34866,1}, {34867,1}, {34868,1}, {34869,1}, {42032,1}, {42033,1}, {42035,1}, {42036,1}, {42037,1}, {42034,1}, {36864, 1}, { 40960, 1 }, { 40961, 1 }, { 40962, 1 }, { 40963, 1 }, { 37121, 1 }, { 37122, 1 }, { 37500, 1 }, { 37510, 1 }, { 40964, 1 }, { 36867, 1 }, { 36868, 1 }, { 37520, 1 }, { 37521, 1 }, { 37522, 1 }, { 33434, 1 }, { 33437, 1 }, { 34850, 1 }, { 34852, 1 }, { 34855, 1 }, { 34856, 1 }, { 37377, 1 }, { 37378, 1 }, { 37379, 1 }, { 37380, 1 }, { 37381, 1 }, { 37382, 1 }, { 37383, 1 }, { 37384, 1 }, { 37385, 1 }, { 37386, 1 }, { 37396, 1 }, { 41483, 1 }, { 41484, 1 }, { 41486, 1 }, { 41487, 1 }, { 41488, 1 }, { 41492, 1 }, { 41493, 1 }, { 41495, 1 }, { 41728, 1 }, { 41729, 1 }, { 41730, 1 }, { 41985, 1 }, { 41986, 1 }, { 41987, 1 }, { 41988, 1 }, { 41989, 1 }, { 41990, 1 }, { 41991, 1 }, { 41992, 1 }, { 41993, 1 }, { 41994, 1 }, { 41995, 1 }, { 41996, 1 }, { 42016, 1 },
            // GPS tags
            { 6, 2 }, { 5, 2 }, { 28, 2 }, { 11, 2 }, { 29, 2 }, { 24, 2 }, { 23, 2 }, { 26, 2 }, { 25, 2 }, { 20, 2 }, { 19, 2 }, { 22, 2 }, { 21, 2 }, { 30, 2 }, { 17, 2 }, { 16, 2 }, { 2, 2 }, { 1, 2 }, { 4, 2 }, { 3, 2 }, { 18, 2 }, { 10, 2 }, { 27, 2 }, { 8, 2 }, { 13, 2 }, { 12, 2 }, { 9, 2 }, { 7, 2 }, { 15, 2 }, { 14, 2 }, { 0, 2 }
        };
    }

    public static Dictionary<ushort, int> GetTagKinds()
    {
        return tagKinds;
    }

    /// <summary>
    /// IsValidEntry reads this same dictionary, so entries a caller adds or removes through it
    /// change what validates.
    /// </summary>
    public static Dictionary<ushort, TagSpec> GetTagSpecs()
    {
        return tagSpecs;
    }

    // Verify if tiffdatatype is supported or not. It is supported if it is defined in the enum If it has a value, if it is already in the Dictionary and its number of components is equal
    public static bool IsValidEntry(TiffDataType entry)
    {
        // Runs before the spec lookup, so a tag that has a spec but is absent from ExifProperties
        // is still rejected.
        if (!Enum.IsDefined(typeof(ExifProperties), entry.Id))
        {
            return false;
        }

        TagSpec spec;
        // Worked example: tag 258 has spec (3, 3), so it passes only with TagType 3 and Count 3;
        // tag 306 needs type 2 and exactly 20 components, while 270 takes type 2 with any count.
        if (!tagSpecs.TryGetValue(entry.Id, out spec))
        {
            return false;
        }

        // A null value always fails. The count must match exactly unless the spec count is 0 or
        // int.MaxValue; the latter marks variable-length tags such as 270, which accept any
        // count.
        return entry.Value != null && spec.DataType == (ushort)entry.TagType && (entry.Count == (uint)spec.Count || spec.Count == 0 || spec.Count == int.MaxValue);
    }

    // This structure stores the type of the value and the number of components in a tag.
    internal struct TagSpec
    {
        /// <summary>
        /// Compared with the entry's Count as uint; the table uses int.MaxValue for open-length
        /// tags and holds no 0 counts.
        /// </summary>
        public int Count;
        /// <summary>
        /// Compared with the entry's TagType after casting that to ushort.
        /// </summary>
        public int DataType;
        /// <summary>
        /// Arguments run type first and count second, the reverse of the field order, so TagSpec(3,
        /// 768) for tag 301 means type 3 with 768 components.
        /// </summary>
        public TagSpec(int dataType, int count)
        {
            this.DataType = dataType;
            this.Count = count;
        }
    }
}
