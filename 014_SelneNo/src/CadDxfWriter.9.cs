/*
 * Writes CAD entities, block records and single tagged values to a StreamContainer as text pairs:
 * a group-code line followed by a value line. Every write ends in the string overload of
 * WriteByAttribute. That overload checks the writer's cmad version against the requested one,
 * left-pads the code and the value, and picks the cmab or cmac encoder for the value depending on
 * whether the code maps to a string-like CadEntityKind. The typed FormatValue overloads first turn
 * numbers, booleans and CadObjectBase wrappers into padded text. WriteEntity and WriteBlockRecords
 * build whole sections from these primitives, and extension nodes call back into this writer
 * through WriteToStream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using static SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

internal sealed partial class CadDxfWriter : IFinalizable
{
    /// <summary>
    /// Writes two groups in a row for one dictionary entry whose value is CadEntityProperties. The
    /// first group uses the entity's own handle, name, flags, position and text. The second uses
    /// its owner handle and layer object. Nodes from GetFilteredExtensions write themselves between
    /// the two groups, so their output comes after the first group's extended data and before the
    /// second group's opening pair.
    /// </summary>
    private void WriteEntity(DictionaryEntry entry, StreamContainer sc)
    {
        CadEntityProperties props = entry.Value as CadEntityProperties;
        // An entity without a name writes nothing at all, not even the opening pair.
        if (string.IsNullOrEmpty(props.GetName()))
        {
            return;
        }

        WriteByAttribute(sc, StringTable.GetString(1522932355), StringTable.GetString(1522677368), CadAcadVersion.NONE, 3, 1);
        WriteByAttribute(sc, "5", props.GetHandle(), CadAcadVersion.NONE, 3, 1);
        // WriteValue can emit nothing here, because it writes only when the value's locked, frozen
        // and hidden flags allow it, so each optional pair in this method can drop out on its own.
        WriteValue(sc, props.GetOwner());
        WriteByAttribute(sc, StringTable.GetString(1522881431), StringTable.GetString(1522676461), CadAcadVersion.NONE, 3, 1);
        // The code 67 pair with a fixed value is written only for frozen entities; in the second
        // group the same pair depends on visibility instead.
        if (props.GetIsFrozen())
        {
            WriteByAttribute(sc, "67", StringTable.GetString(1522928618), CadAcadVersion.NONE, 3, 6);
        }

        WriteByAttribute(sc, "8", props.GetLayerName(), CadAcadVersion.NONE, 3, 1);
        WriteValue(sc, props.GetLinetype());
        WriteValue(sc, props.GetLinetypeScale());
        WriteValue(sc, props.GetColorIndex());
        WriteValue(sc, props.GetTrueColor());
        WriteValue(sc, props.GetLineWeightDefault());
        WriteByAttribute(sc, StringTable.GetString(1522881431), StringTable.GetString(1522685434), CadAcadVersion.NONE, 3, 1);
        WriteByAttribute(sc, "2", props.GetName(), CadAcadVersion.NONE, 3, 1);
        // Flags are right-aligned in a six-character field, so flags 5 become five spaces followed
        // by 5.
        WriteByAttribute(sc, "70", PadLeft(props.GetFlags().ToString(), 6), CadAcadVersion.NONE, 3, 1);
        WriteValue(sc, props.GetThickness());
        // The position is split into three pairs, codes 10, 20 and 30, taken from cdav, cdax and
        // cdom in that order. Each goes through the double formatter, so a zero coordinate becomes
        // the table's zero text.
        WriteByAttribute(sc, "10", FormatValue(props.GetPosition().cdav()), CadAcadVersion.NONE, 3, 1);
        WriteByAttribute(sc, "20", FormatValue(props.GetPosition().cdax()), CadAcadVersion.NONE, 3, 1);
        WriteByAttribute(sc, "30", FormatValue(props.GetPosition().cdom()), CadAcadVersion.NONE, 3, 1);
        // The name is written a second time, under a code taken from the string table.
        WriteByAttribute(sc, StringTable.GetString(1522685393), props.GetName(), CadAcadVersion.NONE, 3, 1);
        WriteValue(sc, props.GetPrimaryText());
        WriteValue(sc, props.GetDescription());
        // Extended data follows the text fields and comes before the extension nodes.
        WriteExtendedData(sc, props.GetExtensionDataValue());
        foreach (INodeBase node in GetFilteredExtensions(props))
        {
            node.WriteToStream(this, sc);
        }

        // The second group starts here and is keyed by the owner handle rather than the entity
        // handle.
        WriteByAttribute(sc, StringTable.GetString(1522932355), StringTable.GetString(1522685401), CadAcadVersion.NONE, 3, 1);
        WriteByAttribute(sc, "5", props.GetOwnerHandle(), CadAcadVersion.NONE, 3, 1);
        WriteValue(sc, props.GetOwner());
        WriteByAttribute(sc, StringTable.GetString(1522881431), StringTable.GetString(1522676461), CadAcadVersion.NONE, 3, 1);
        if (props.GetIsVisible())
        {
            WriteByAttribute(sc, "67", StringTable.GetString(1522928618), CadAcadVersion.NONE, 3, 6);
        }

        // The layer here comes from the layer object's diqf value, not from GetLayerName as in the
        // first group.
        WriteByAttribute(sc, "8", props.GetLayer().diqf(), CadAcadVersion.NONE, 3, 1);
        WriteValue(sc, props.GetLinetypeHandle());
        WriteValue(sc, props.GetSecondaryScale());
        WriteValue(sc, props.GetSecondaryColorIndex());
        WriteValue(sc, props.GetSecondaryTrueColor());
        WriteValue(sc, props.GetLineWeight());
        WriteByAttribute(sc, StringTable.GetString(1522881431), StringTable.GetString(1522685388), CadAcadVersion.NONE, 3, 1);
    }

    /// <summary>
    /// Writes a CadObjectBase under its own attribute number, but only when it is locked, or both
    /// frozen and hidden. Because &amp;&amp; binds tighter than ||, a locked value is written
    /// whatever the other two flags say.
    /// </summary>
    internal void WriteValue(StreamContainer sc, CadObjectBase value)
    {
        int code = (int)value.GetAttribute();
        if (value.IsLocked() || value.IsFrozen() && value.IsHidden())
        {
            WriteByAttribute(sc, code.ToString(), FormatValue(value), CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// The typed overloads format their value first and pass it to the string overload, which
    /// decides whether anything is written.
    /// </summary>
    internal void WriteAttribute(Dictionary<string, Dictionary<CadEntityAttribute, CadObjectBase>> attributes, StreamContainer sc, CadEntityAttribute attribute, int value, string key)
    {
        WriteAttribute(attributes, sc, attribute, FormatValue(value), key);
    }

    internal void WriteAttribute(Dictionary<string, Dictionary<CadEntityAttribute, CadObjectBase>> attributes, StreamContainer sc, CadEntityAttribute attribute, short value, string key)
    {
        WriteAttribute(attributes, sc, attribute, FormatValue(value), key);
    }

    internal void WriteAttribute(Dictionary<string, Dictionary<CadEntityAttribute, CadObjectBase>> attributes, StreamContainer sc, CadEntityAttribute attribute, double value, string key)
    {
        WriteAttribute(attributes, sc, attribute, FormatValue(value), key);
    }

    internal void WriteAttribute(Dictionary<string, Dictionary<CadEntityAttribute, CadObjectBase>> attributes, StreamContainer sc, CadEntityAttribute attribute, bool value, string key)
    {
        WriteAttribute(attributes, sc, attribute, FormatValue(value), key);
    }

    internal void WriteAttribute(Dictionary<string, Dictionary<CadEntityAttribute, CadObjectBase>> attributes, StreamContainer sc, CadEntityAttribute attribute, CadObjectBase value, string key)
    {
        WriteAttribute(attributes, sc, attribute, FormatValue(value), key);
    }

    /// <summary>
    /// Looks the stored object up by key and then by attribute; a missing key or attribute makes
    /// the dictionary indexer throw KeyNotFoundException. The stored object's flags, not the passed
    /// value, decide whether the formatted value is written, using the same
    /// locked-or-frozen-and-hidden rule as WriteValue.
    /// </summary>
    internal void WriteAttribute(Dictionary<string, Dictionary<CadEntityAttribute, CadObjectBase>> attributes, StreamContainer sc, CadEntityAttribute attribute, string value, string key)
    {
        CadObjectBase item = attributes[key][attribute];
        if (item.IsLocked() || item.IsFrozen() && item.IsHidden())
        {
            WriteByAttribute(sc, ((int)attribute).ToString(), value, CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// The nullable overloads write nothing when there is no value, and the string overload also
    /// skips null and empty strings. Unlike WriteValue, these pass the caller's version and widths
    /// through, so the version check applies.
    /// </summary>
    internal void WriteOptional(StreamContainer sc, CadEntityAttribute attribute, int? value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        if (value.HasValue)
        {
            WriteTagged(sc, attribute, value.Value, acadVersion, intLeftRange, intRightRange);
        }
    }

    internal void WriteTagged(StreamContainer sc, CadEntityAttribute attribute, int value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        // The attribute's enum integer, formatted with the invariant culture, becomes the group
        // code, so the enum numbering has to match the file's group codes.
        WriteByAttribute(sc, ((int)attribute).ToString(CultureInfo.InvariantCulture), FormatValue(value), acadVersion, intLeftRange, intRightRange);
    }

    internal void WriteOptional(StreamContainer sc, CadEntityAttribute attribute, short? value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        if (value.HasValue)
        {
            WriteTagged(sc, attribute, value.Value, acadVersion, intLeftRange, intRightRange);
        }
    }

    internal void WriteTagged(StreamContainer sc, CadEntityAttribute attribute, short value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        WriteByAttribute(sc, ((int)attribute).ToString(CultureInfo.InvariantCulture), FormatValue(value), acadVersion, intLeftRange, intRightRange);
    }

    internal void WriteOptional(StreamContainer sc, CadEntityAttribute attribute, double? value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        if (value.HasValue)
        {
            WriteTagged(sc, attribute, value.Value, acadVersion, intLeftRange, intRightRange);
        }
    }

    internal void WriteTagged(StreamContainer sc, CadEntityAttribute attribute, double value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        WriteByAttribute(sc, ((int)attribute).ToString(CultureInfo.InvariantCulture), FormatValue(value), acadVersion, intLeftRange, intRightRange);
    }

    internal void WriteOptional(StreamContainer sc, CadEntityAttribute attribute, string value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        if (!string.IsNullOrEmpty(value))
        {
            WriteTagged(sc, attribute, value, acadVersion, intLeftRange, intRightRange);
        }
    }

    internal void WriteTagged(StreamContainer sc, CadEntityAttribute attribute, string value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        WriteByAttribute(sc, ((int)attribute).ToString(CultureInfo.InvariantCulture), value, acadVersion, intLeftRange, intRightRange);
    }

    /// <summary>
    /// These overloads only turn the value into text; all the writing logic lives in the string
    /// overload.
    /// </summary>
    internal void WriteByAttribute(StreamContainer sc, string codeNumber, bool value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        WriteByAttribute(sc, codeNumber, FormatValue(value), acadVersion, intLeftRange, intRightRange);
    }

    internal void WriteByAttribute(StreamContainer sc, string codeNumber, short value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        WriteByAttribute(sc, codeNumber, FormatValue(value), acadVersion, intLeftRange, intRightRange);
    }

    internal void WriteByAttribute(StreamContainer sc, string codeNumber, double value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        WriteByAttribute(sc, codeNumber, FormatValue(value), acadVersion, intLeftRange, intRightRange);
    }

    internal void WriteByAttribute(StreamContainer sc, string codeNumber, int value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        WriteByAttribute(sc, codeNumber, FormatValue(value), acadVersion, intLeftRange, intRightRange);
    }

    internal void WriteByAttribute(StreamContainer sc, string codeNumber, CadObjectBase value, CadAcadVersion acadVersion, int intLeftRange, int intRightRange)
    {
        WriteByAttribute(sc, codeNumber, FormatValue(value), acadVersion, intLeftRange, intRightRange);
    }

    /// <summary>
    /// Writes a code line and a value line, or nothing when cmad is lower than acadVersion. The
    /// code string has to parse as an integer, otherwise int.Parse throws before anything is
    /// written.
    /// </summary>
    internal void WriteByAttribute(
        StreamContainer sc,
        string codeNumber,
        string value,
        CadAcadVersion acadVersion,
        int intLeftRange,
        int intRightRange)
    {
        if (cmad >= acadVersion)
        {
            bool modal = false;
            var cde = int.Parse(codeNumber);
            // The value line uses cmac only for codes that are defined in CadEntityAttribute and
            // whose kind is one of the three string kinds; every other code is written with cmab.
            if (Enum.IsDefined(typeof(CadEntityAttribute), cde))
            {
                CadEntityKind modalAttrib = CadAttributeFactory.aseh(cde);
                if (modalAttrib == CadEntityKind.ExtendedString ||
                    modalAttrib == CadEntityKind.Name ||
                    modalAttrib == CadEntityKind.String)
                {
                    modal = true;
                }
            }

            // The code line always uses cmab. For example, code "8" with width 3 becomes two
            // spaces then 8, and a width of 1 never pads a non-empty value.
            WriteLine(sc, PadLeft(codeNumber, intLeftRange), false);
            WriteLine(sc, PadLeft(value, intRightRange), modal);
        }
    }

    /// <summary>
    /// Each line ends with Environment.NewLine, so the line ending depends on the platform the
    /// program runs on.
    /// </summary>
    private void WriteLine(StreamContainer sc, string txt_data, bool light_level)
    {
        if (!light_level)
        {
            sc.Write(cmab.GetBytes(txt_data + Environment.NewLine));
        }
        else
        {
            sc.Write(cmac.GetBytes(txt_data + Environment.NewLine));
        }
    }

    /// <summary>
    /// Takes the part of the attribute's enum name that matches a table pattern, converts it to an
    /// integer and right-aligns it in three characters. An empty or non-numeric match makes
    /// Convert.ToInt32 throw FormatException.
    /// </summary>
    private static string FormatCode(CadObjectBase codeValue)
    {
        var result = Regex.Match(codeValue.GetAttribute().ToString(), StringTable.GetString(1522685369)).Value;
        return PadLeft(Convert.ToInt32(result).ToString(CultureInfo.InvariantCulture), 3);
    }

    /// <summary>
    /// Pads the value on the left with spaces up to the given width.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="units">The width.</param>
    /// <returns></returns>
    private static string PadLeft(string value, int units)
    {
        // Null or empty values come back unchanged, and values already at or past the width are
        // never cut short.
        if (string.IsNullOrEmpty(value) || value.Length >= units) return value;
        var forAdding = new string(' ', units - value.Length);
        var bld = new StringBuilder(units);
        bld.Append(forAdding);
        bld.Append(value);
        return bld.ToString();
    }

    /// <summary>
    /// Chooses the format by the wrapper's runtime type. 64-bit values are not padded and 32-bit
    /// values take nine characters. Any other type gives an empty string, which WriteByAttribute
    /// still writes as an empty value line.
    /// </summary>
    private static string FormatValue(CadObjectBase codeValue)
    {
        if (codeValue is CadStringEntry) return ((CadStringEntry)codeValue).diqf();

        if (codeValue is CadInt64EntityProperty) return ((CadInt64EntityProperty)codeValue).diqf().ToString(CultureInfo.InvariantCulture);

        if (codeValue is CadInt32EntityProperty) return PadLeft(((CadInt32EntityProperty)codeValue).diqf().ToString(CultureInfo.InvariantCulture), 9);

        if (codeValue is CadDoubleProperty) return FormatValue((CadDoubleProperty)codeValue);

        if (codeValue is CadBoolEntry) return FormatValue((CadBoolEntry)codeValue);

        if (codeValue is CadShortEntry) return FormatValue((CadShortEntry)codeValue);

        return string.Empty;
    }

    private static string FormatValue(CadDoubleProperty codeValue)
    {
        // Zero is written as a fixed table string instead of going through FormatDouble; other
        // values are right-aligned to at least three characters.
        return PadLeft(
            codeValue.diqf() == 0 ? StringTable.GetString(1522677724) : FormatDouble(codeValue.diqf()), 3);
    }

    private static string FormatValue(double value)
    {
        return PadLeft(value == 0 ? StringTable.GetString(1522677724) : FormatDouble(value), 3);
    }

    /// <summary>
    /// Formats with a table format string and replaces any comma the current culture produces with
    /// a period. When that result contains a certain table substring, the value is formatted again
    /// with a table prefix followed by 18 '#' placeholders.
    /// </summary>
    private static string FormatDouble(double the_val)
    {
        string result = the_val.ToString(StringTable.GetString(1522679190)).Replace(',', '.');
        if (result.Contains(StringTable.GetString(1523055887)))
        {
            result = the_val.ToString(StringTable.GetString(1522907498) + new string('#', 18)).Replace(',', '.');
        }
        return result;
    }

    private static string FormatValue(CadBoolEntry codeValue)
    {
        // True and false map to two table strings, right-aligned to six characters; the plain bool
        // overload below uses the same two strings.
        return PadLeft(codeValue.diqf() ? StringTable.GetString(1522928618) : StringTable.GetString(1522932355), 6);
    }

    private static string FormatValue(CadShortEntry codeValue)
    {
        // Short values use the current culture's ToString, while the int overload uses the
        // invariant culture.
        return PadLeft(codeValue.diqf().ToString(), 6);
    }

    private static string FormatValue(short value)
    {
        return PadLeft(value.ToString(), 6);
    }

    private static string FormatValue(bool value)
    {
        return PadLeft(value ? StringTable.GetString(1522928618) : StringTable.GetString(1522932355), 6);
    }

    private static string FormatValue(int value)
    {
        // Ints take nine characters, so 42 becomes seven spaces then 42.
        return PadLeft(value.ToString(CultureInfo.InvariantCulture), 9);
    }

    /// <summary>
    /// Returns the entities unchanged unless the lowercased entity name contains one of two table
    /// substrings. In that case it drops each entity whose layer name equals the layer name of any
    /// object cached by clzy and keeps the rest in their original order. Every entity is compared
    /// against every cached object.
    /// </summary>
    private IEnumerable<INodeBase> GetFilteredExtensions(CadEntityProperties layer)
    {
        if (!layer.GetName().ToLower().Contains(StringTable.GetString(1522685347)) &&
            !layer.GetName().ToLower().Contains(StringTable.GetString(1522685340)))
            return layer.GetEntities();

        bool flg;
        var result = new List<INodeBase>();
        foreach (INodeBase r in layer.GetEntities())
        {
            flg = false;
            foreach (INodeBase d in clzy.GetCachedObjects())
            {
                if (r.GetLayerName() == d.GetLayerName())
                {
                    flg = true;
                    break;
                }
            }
            if (!flg) result.Add(r);
        }

        return result;
    }

    /// <summary>
    /// Reads the raw bytes by group-code range as a 16-bit integer (with a table string in front),
    /// a 32-bit integer, a 64-bit integer or an invariant-culture double. Codes outside these
    /// ranges become a dash-separated hex dump from BitConverter.ToString. The ranges are tested in
    /// order, so 1060 to 1070 are read as 16-bit and every code from 1071 up as 32-bit. For
    /// example, code 40 with eight bytes is read as a double.
    /// </summary>
    private void WriteBinaryValue(byte[] bytes, StreamContainer sc, int codeNumber)
    {
        try
        {
            if (codeNumber >= 60 && codeNumber <= 79 || codeNumber >= 170 && codeNumber <= 179
             || codeNumber >= 270 && codeNumber <= 289 || codeNumber >= 370 && codeNumber <= 389
             || codeNumber >= 400 && codeNumber <= 409 || codeNumber >= 1060 && codeNumber <= 1070)
            {
                WriteByAttribute(sc, codeNumber.ToString(), StringTable.GetString(1522685321) + BitConverter.ToInt16(bytes, 0), CadAcadVersion.NONE, 3, 1);
            }
            else if (codeNumber >= 90 && codeNumber <= 99 || codeNumber >= 420 && codeNumber <= 429
             || codeNumber >= 440 && codeNumber <= 449 || codeNumber >= 1071)
            {
                WriteByAttribute(sc, codeNumber.ToString(), BitConverter.ToInt32(bytes, 0).ToString(), CadAcadVersion.NONE, 3, 1);
            }
            else if (codeNumber >= 160 && codeNumber <= 169)
            {
                WriteByAttribute(sc, codeNumber.ToString(), BitConverter.ToInt64(bytes, 0).ToString(), CadAcadVersion.NONE, 3, 1);
            }
            else if (codeNumber >= 10 && codeNumber <= 59 || codeNumber >= 110 && codeNumber <= 149
             || codeNumber >= 210 && codeNumber <= 239 || codeNumber >= 460 && codeNumber <= 469
             || codeNumber >= 1010 && codeNumber <= 1059)
            {
                WriteByAttribute(sc, codeNumber.ToString(), BitConverter.ToDouble(bytes, 0).ToString(CultureInfo.InvariantCulture), CadAcadVersion.NONE
                    , 3, 1);
            }
            else
            {
                WriteByAttribute(sc, codeNumber.ToString(), BitConverter.ToString(bytes, 0), CadAcadVersion.NONE, 3, 1);
            }
        }
        catch (Exception)
        {
            // When BitConverter throws, for example because there are too few bytes for the chosen
            // width, the pair is written with a fixed table string instead of the value.
            WriteByAttribute(sc, codeNumber.ToString(), StringTable.GetString(1522676510), CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes the block record table as one section: an opening pair, then a type-name pair and the
    /// header values for each record, then a closing pair. Nothing is written when the table is
    /// null or empty.
    /// </summary>
    public void WriteBlockRecords(StreamContainer ms, EldeTix image)
    {
        if (image.GetBlockRecordTable() == null || image.GetBlockRecordTable().Count <= 0) return;

        WriteByAttribute(
            ms, StringTable.GetString(1522932355), StringTable.GetString(1522678455), CadAcadVersion.NONE, 3, 1);

        // The first record's type-name pair uses a different code string from all later records;
        // flg tracks whether that first pair has been written.
        bool flg = true;

        foreach (CadNamedObjectBase record in image.GetBlockRecordTable())
        {
            if (flg)
            {
                WriteByAttribute(
                    ms, StringTable.GetString(1522929846), record.GetObjectTypeName().ToString(), CadAcadVersion.NONE, 3, 1);
                flg = false;
            }
            else
            {
                WriteByAttribute(
                    ms, StringTable.GetString(1522932355), record.GetObjectTypeName().ToString(), CadAcadVersion.NONE, 3, 1);
            }

            if (record.GetHeader().abao().Count > 0)
            {
                foreach (CadObjectCollection val in record.GetHeader().abao())
                {
                    foreach (CadEntityValue code in val.GetObjects())
                    {
                        // Values under code 310 are split into chunks of at most 254 characters,
                        // each written as its own 310 pair; every other code is written as one
                        // pair.
                        if (code.GetEntityAttribute() == CadEntityAttribute.Cad310)
                        {
                            var ss = code.GetRawValue();
                            const int ending = 254;
                            var start = 0;
                            // The loop bound only caps the number of passes; the real stop is an
                            // empty chunk. For example, 600 characters give chunks of 254, 254 and
                            // 92, then the fourth chunk is empty and the loop breaks. An empty
                            // value gives no pair at all.
                            for (int i = 0; i < ss.Length; i++)
                            {
                                string result = ss.Substring(start, (ending > (ss.Length - start))
                                        ? ss.Length - start : ending);
                                if (result.Length == 0)
                                    break;
                                WriteByAttribute(
                                    ms,
                                    ((int)code.GetEntityAttribute()).ToString(),
                                    result,
                                    CadAcadVersion.NONE,
                                    3,
                                    1);

                                start += result.Length;
                            }
                        }
                        else
                        {
                            WriteByAttribute(
                                ms,
                                ((int)code.GetEntityAttribute()).ToString(),
                                code.GetRawValue(),
                                CadAcadVersion.NONE,
                                3,
                                1);
                        }
                    }
                }
            }
        }

        // The closing pair is written only after every record.
        WriteByAttribute(
            ms, StringTable.GetString(1522932355), StringTable.GetString(1522677702), CadAcadVersion.NONE, 3, 1);
    }
}
