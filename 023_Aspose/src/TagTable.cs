using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Known TIFF, EXIF and GPS tags with the directory they belong to and their expected field type and value count.
/// </summary>
internal sealed class TagTable
{
    /// <summary>
    /// Expected field type and value count of a tag.
    /// </summary>
    internal struct TagFormat
    {
        /// <summary>
        /// Type holds the TIFF field-type code: 1 BYTE, 2 ASCII, 3 SHORT, 4 LONG, 5 RATIONAL, 7
        /// UNDEFINED, 10 SRATIONAL.
        /// </summary>
        public int Type;
        /// <summary>
        /// Count is the number of values. int.MaxValue is used for variable-length entries, and
        /// IsValidTag treats it and 0 as "any count".
        /// </summary>
        public int Count;
        public TagFormat(int v, int expectedCount)
        {
            this.Type = v;
            this.Count = expectedCount;
        }
    }

    /// <summary>
    /// The value is the directory that owns the tag: 0 for the main directory, 1 for EXIF, 2 for
    /// GPS. GPS tag numbers 0-30 are small, so they only make sense together with this directory.
    /// </summary>
    static readonly Dictionary<ushort, int> shortFields = new Dictionary<ushort, int>()
    {
        {256,0},  //Width
        {257,0},  //Height
        {258,0},  //BitsPerSample
        {259,0},  //Compression
        {262,0},  //Photometric
        {274,0},  //Orientation
        {277,0},  //SamplesPerPixel
        {284,0},  //Planar

        {530,0},  //YCbCrSubSampling
        {531,0},  //YCbCrPositioning

        {282,0},  //XResolution
        {283,0},  //YResolution

        {296,0},  //ResolutionUnit
        {301,0},  //TransferFunction
        {318,0}, //White Point
        {319,0},  //Primary Chromaticities

        {529,0},  //YCbCrCoefficients

        {532,0},  //ReferenceBlackWhite

        {306,0},  //DateTime
        {270,0},  //ImgDesc
        {271,0},  //Make
        {272,0},  //Model
        {305,0},  //Software
        {315,0},  //Author
        {33432, 0}, //Copyright

        {34864, 1},
        {34865, 1},
        {42240, 1},
        {34866, 1},
        {34867, 1},
        {34868, 1},
        {34869, 1},
        {42032, 1},
        {42033, 1},
        {42035, 1},
        {42036, 1},
        {42037, 1},
        {42034, 1},

        {36864,1}, //Exif
        {40960,1},
        {40961,1},
        {40962,1},
        {40963,1},
        {37121,1},
        {37122,1},
        {37500,1},
        {37510,1},
        {40964,1},
        {36867,1},
        {36868,1},
        {37520,1},
        {37521,1},
        {37522,1},
        {33434,1},
        {33437,1},
        {34850,1},
        {34852,1},
        {34855,1},
        {34856,1},
        {37377,1},
        {37378,1},
        {37379,1},
        {37380,1},
        {37381,1},
        {37382,1},
        {37383,1},
        {37384,1},
        {37385,1},
        {37386,1},
        {37396,1},
        {41483,1},
        {41484,1},
        {41486,1},
        {41487,1},
        {41488,1},
        {41492,1},
        {41493,1},
        {41495,1},
        {41728,1},
        {41729,1},
        {41730,1},
        {41985,1},
        {41986,1},
        {41987,1},
        {41988,1},
        {41989,1},
        {41990,1},
        {41991,1},
        {41992,1},
        {41993,1},
        {41994,1},
        {41995,1},
        {41996,1},
        {42016,1},

        //GPS
        {6,2},
        {5,2},
        {28,2},
        {11,2},
        {29,2},
        {24,2},
        {23,2},
        {26,2},
        {25,2},
        {20,2},
        {19,2},
        {22,2},
        {21,2},
        {30,2},
        {17,2},
        {16,2},
        {2,2},
        {1,2},
        {4,2},
        {3,2},
        {18,2},
        {10,2},
        {27,2},
        {8,2},
        {13,2},
        {12,2},
        {9,2},
        {7,2},
        {15,2},
        {14,2},
        {0,2}
    };

    /// <summary>
    /// An entry can appear here without appearing in shortFields, for example the strip and offset
    /// tags.
    /// </summary>
    static readonly Dictionary<ushort, TagFormat> defaultValues = new Dictionary<ushort, TagFormat>()
    {
        {42240,  new TagFormat(5, 1) },
        {41996,  new TagFormat(3, 1) }, //SubjectDistanceRange
        {256,    new TagFormat(4, 1) }, //ImageWidth
        {257,    new TagFormat(4, 1) },  //Image height
        {258,    new TagFormat(3, 3) }, //Bits per sample
        {259,    new TagFormat(3, 1) }, //Compression
        {262,    new TagFormat(3, 1) }, //Photometric
        {274,    new TagFormat(3, 1) }, //Orientation
        {277,    new TagFormat(3, 1) }, //SamplesPerPixel
        {284,    new TagFormat(3, 1) }, //Planar
        {530,     new TagFormat(3, 2) }, //YCbCrSubSampling
        {531,     new TagFormat(3, 1) }, //YCbCrPositioning

        {282,    new TagFormat(5, 1) }, //XResolution
        {283,    new TagFormat(5, 1) }, //YResolution
        {296,    new TagFormat(3, 1) }, //ResolutionUnit
        {301,    new TagFormat(3, 768) }, //TransferFunction
        {318,    new TagFormat(5, 2) }, //WhitePoint
        {319,    new TagFormat(5, 6) }, //PrimaryChromaticities
        {529,    new TagFormat(5, 3) }, //YCbCrCoefficients
        {532,    new TagFormat(5, 6) }, //ReferenceBlackWhite
        {306,    new TagFormat(2, 20) }, //DateTime

        {270,    new TagFormat(2, int.MaxValue) }, //ImgDesc
        {271,    new TagFormat(2, int.MaxValue) }, //Make
        {272,    new TagFormat(2, int.MaxValue) }, //Model
        {305,    new TagFormat(2, int.MaxValue) }, //Software
        {315,    new TagFormat(2, int.MaxValue) }, //Author
        {33432,     new TagFormat(2, int.MaxValue) }, //Copyright

        {36864,     new TagFormat(7, 4) },
        {40960,     new TagFormat(7, int.MaxValue)},
        {40961,     new TagFormat(3, 1) },
        {37121,     new TagFormat(7, 4) },
        {37122,     new TagFormat(5, 1) },
        {37500,     new TagFormat(7, int.MaxValue) },
        {37510,     new TagFormat(2, int.MaxValue) },
        {40964,     new TagFormat(2, 13) },
        {36867,     new TagFormat(2, 20) },
        {36868,     new TagFormat(2, 20) },
        {37520,     new TagFormat(2, int.MaxValue) },
        {37521,     new TagFormat(2, int.MaxValue) },
        {37522,     new TagFormat(2, int.MaxValue) },
        {37377,     new TagFormat(10, 1) },
        {37378,     new TagFormat(5, 1) },
        {37379,     new TagFormat(10, 1) },
        {37380,     new TagFormat(10, 1) },
        {37381,     new TagFormat(5, 1) },
        {33434,     new TagFormat(5, 1) },
        {33437,     new TagFormat(5, 1) },
        {34850,     new TagFormat(3, 1) },
        {34852,     new TagFormat(2, int.MaxValue) },
        {34855,     new TagFormat(4, 1) },
        {34856,     new TagFormat(7, int.MaxValue) },
        {37382,     new TagFormat(5, 1) },
        {37383,     new TagFormat(3, 1) },
        {37384,     new TagFormat(3, 1) },
        {37385,     new TagFormat(3, 1) },
        {37386,     new TagFormat(5, 1) },
        {37396,     new TagFormat(3, 4) },
        {41483,     new TagFormat(5, 1) },
        {41484,     new TagFormat(7, int.MaxValue) },
        {41486,     new TagFormat(5, 1) },
        {41487,     new TagFormat(5, 1) },
        {41488,     new TagFormat(3, 1) },
        {41492,     new TagFormat(3, 2) },
        {41493,     new TagFormat(5, 1) },
        {41495,     new TagFormat(3, 1) },
        {41728,     new TagFormat(7, 1) },
        {41729,     new TagFormat(7, 1) },
        {41730,     new TagFormat(7, int.MaxValue) },
        {41985,     new TagFormat(3, 1) },
        {41986,     new TagFormat(3, 1) },
        {41987,     new TagFormat(3, 1) },
        {41988,     new TagFormat(5, 1) },
        {41989,     new TagFormat(3, 1) },
        {41990,     new TagFormat(3, 1) },
        {41991,     new TagFormat(3, 1) },
        {41992,     new TagFormat(3, 1) },
        {41993,     new TagFormat(3, 1) },
        {41994,     new TagFormat(3, 1) },
        {42016,     new TagFormat(2, 33) },

        //GPS
        {0,         new TagFormat(1, 4) },  //GpsVersionID
        {1,         new TagFormat(2, 2) },   //Latitude ref.
        {2,         new TagFormat(5, 3) },  // Latitude
        {3,         new TagFormat(2, 2) },   //LongitudeRef
        {4,         new TagFormat(5, 3) },
        {5,         new TagFormat(1, 1) },
        {6,         new TagFormat(5, 1) },
        {7,         new TagFormat(5, 3) },
        {8,         new TagFormat(2, int.MaxValue) },
        {9,         new TagFormat(2, 2) },
        {10,        new TagFormat(2, 2) },
        {11,        new TagFormat(5, 1) },
        {12,        new TagFormat(2, 2) },
        {13,        new TagFormat(5, 1) },
        {14,        new TagFormat(2, 2) },
        {15,        new TagFormat(5, 1) },
        {16,        new TagFormat(2, 2) },
        {17,        new TagFormat(5, 1) },
        {18,        new TagFormat(2, int.MaxValue) },
        {19,        new TagFormat(2, 2) },
        {20,        new TagFormat(5, 3) },
        {21,        new TagFormat(2, 2) },
        {22,        new TagFormat(5, 3) },
        {24,        new TagFormat(5, 1) },
        {23,        new TagFormat(2, 2) },
        {26,        new TagFormat(5, 1) },
        {25,        new TagFormat(2, 2) },
        {27,        new TagFormat(7, int.MaxValue) },
        {28,        new TagFormat(7, int.MaxValue) },
        {30,        new TagFormat(3, 1) },
        {29,        new TagFormat(2, 11) },

        {273,       new TagFormat(4, int.MaxValue) },  //strip offsets
        {513,       new TagFormat(4, 1) },    //Thumbnail offset

        {514,       new TagFormat(4, 1) },    //Thumbnail length
        {34665,     new TagFormat(4, 1) },  // EXIF offset
        {34853,     new TagFormat(4, 1) },  // GPS offset
        {278,       new TagFormat(4, 1) },  // Rows per strip
        {279,       new TagFormat(4, int.MaxValue) }, //strip bytes
        {40962,     new TagFormat(4, 1) },
        {40963,     new TagFormat(4, 1) },
        {34864,     new TagFormat(3, 1) },
        {34865,     new TagFormat(4, 1) },
        {34866,     new TagFormat(4, 1) },
        {34867,     new TagFormat(4, 1) },
        {34868,     new TagFormat(4, 1) },
        {34869,     new TagFormat(4, 1) },
        {41995,     new TagFormat(7, int.MaxValue) },
        {42032,     new TagFormat(2, int.MaxValue) },
        {42033,     new TagFormat(2, int.MaxValue) },
        {42035,     new TagFormat(2, int.MaxValue) },
        {42036,     new TagFormat(2, int.MaxValue) },
        {42037,     new TagFormat(2, int.MaxValue) },
        {42034,     new TagFormat(5, 4) }       //LensSpecification
    };

    /// <summary>
    /// Gets the directory each tag belongs to: 0 for the main image directory, 1 for EXIF, 2 for GPS.
    /// </summary>
    /// <returns>Directory index per tag.</returns>
    public static Dictionary<ushort, int> GetIfdOwners()
    {
        // This returns the shared static instance. A caller that changes it changes the table for
        // every other caller.
        return shortFields;
    }

    /// <summary>
    /// Gets the expected field type and value count of each known tag.
    /// </summary>
    /// <returns>Tag formats keyed by tag.</returns>
    public static Dictionary<ushort, TagFormat> GetTagFormats()
    {
        // This is also the shared static instance and not a copy.
        return defaultValues;
    }

    /// <summary>
    /// Checks whether an entry has the field type and value count expected for its tag.
    /// </summary>
    public static bool IsValidTag(IfdEntry pi)
    {

        // A tag that is not a member of TiffTag is rejected before the table lookup.
        bool isReal = Enum.IsDefined(typeof(TiffTag), pi.Tag);

        if (isReal == false)
        {
            return false;
        }

        // The dictionary indexer throws KeyNotFoundException for a key it does not hold.
        TagFormat entry = defaultValues[pi.Tag];

        // The count must equal Count exactly, after casting Count to uint, unless Count is 0 or
        // int.MaxValue. The field type is cast to ushort before it is compared with Type.
        return ((pi.GetFieldType() != null) && defaultValues.ContainsKey(pi.Tag) && (entry.Type == (ushort)pi.GetFieldType()) && ((pi.GetCount() == (uint)entry.Count) ||
    (entry.Count == 0) || (entry.Count == int.MaxValue)));
    }
}
