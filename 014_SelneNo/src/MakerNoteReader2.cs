/*
 * Turns the tag entries held in the inherited cimu collection into MakerNote name and text pairs.
 * A note is produced only when the tag number is in tagNames and has its own case in Formatter, so
 * key 3 has a name but yields no note. Rational values are printed as lists, the flash value as
 * one of two sentences, and string values as the decimal codes of their encoded bytes.
 */
using System;
using System.Collections.Generic;

using SelneNo;
using SelneNo.Exif;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.TiffTagTypes;

internal sealed class MakerNoteReader2 : MakerNoteReader
{
    /// <summary>
    /// Maps tag numbers to the property names used for the notes; keys absent here are skipped.
    /// </summary>
    private Dictionary<int, string> tagNames = new Dictionary<int, string>
    {
        {3, "FNumber" }
        ,{8, "ExposureBiasValue" }
        ,{10, "Flash" }
        ,{11, "MakerNote" }
        ,{12, "UserComment" }
        ,{17, "SubsecTime" }
        ,{21, "SubsecTimeDigitized" }
    };

    public MakerNoteReader2(TiffDataType[] data) : base(data)
    {
    }

    public override MakerNote[] GetMakerNotes()
    {
        List<MakerNote> record = new List<MakerNote>();
        // Keys are ushort and are widened to int for the lookups.
        foreach (KeyValuePair<ushort, TiffDataType> item in cimu)
        {
            MakerNote note = Formatter(item.Key, item.Value);
            if (note != null)
            {
                record.Add(note);
            }
        }

        return record.ToArray();
    }

    private MakerNote Formatter(int key, TiffDataType data)
    {
        string prop = GetProperty(key);
        // Unnamed tags are dropped before any value is read.
        if (string.IsNullOrEmpty(prop))
        {
            return null;
        }

        string input = string.Empty;
        switch (key)
        {
            case 8:
                TiffSRationalType values = data as TiffSRationalType;
                List<float> props = new List<float>();
                Array.ForEach(values.Values, (s) => props.Add(s.Value));
                // Uses the first three signed rational values, which must be present.
                input = string.Format("{0}, {1}, {2}", (object)props[0], (object)props[1], (object)props[2]);
                break;

            case 10:
                // A value of 3 gives the "not detected" text; any other value gives "detected".
                input = ((int)data.Value == 3) ? "Returned, light not detected." : "Returned, light detected.";
                break;

            case 12:
                TiffSRationalType values1 = data as TiffSRationalType;
                // Prints the first two rational values as "a / b evs".
                input = string.Format("{0} / {1} evs", (object)values1.Values[0], (object)values1.Values[1]);
                break;

            case 11:
            case 17:
            case 21:
                // The string is encoded with the encoding named in StringTable; a non-string or
                // null value becomes an empty string and yields empty text.
                byte[] results = System.Text.Encoding.GetEncoding(StringTable.GetString(1522907358)).GetBytes(data.Value as string ?? string.Empty);
                // Each encoded byte is written in decimal, separated by spaces.
                input = string.Join(" ", Array.ConvertAll<byte, string>(results, x => x.ToString()));
                break;
            default:
                return null;
        }
       
        return new MakerNote(prop, input);
    }

    private string GetProperty(int index)
    {
        Dictionary<int, string> values = tagNames;
        if (!values.ContainsKey(index))
        {
            return null;
        }

        return values[index];
    }
}
