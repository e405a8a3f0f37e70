/*
 * Decodes vCard parameters and values for one property at a time, recording the field name, base64
 * encoding and preference in the shared State. ParseProperty handles parameters and DecodeValue
 * handles the value. ApplyPreference then copies the stored preference onto a record, and
 * ResetState clears State between properties.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Metadata.Formats.BusinessCard;

/// <summary>
///  Reads vCard properties and keeps the state of the property being read.
/// </summary>        
internal sealed class VCardReader3
{
    /// <summary>
    /// Maps a field name to default parameters; only TEL is listed, with TYPE defaulting to VOICE.
    /// </summary>
    static readonly Dictionary<String, Dictionary<String, String[]>> LegacyKnownParameters;

    public readonly ParseState State = new ParseState();

    static VCardReader3()
    {
        var vcfKnownParams = new Dictionary<string, Dictionary<string, string[]>>
        {
            { "TEL", new Dictionary<string, string[]>{{ "TYPE", new [] { "VOICE" }}} }
        };
        LegacyKnownParameters = vcfKnownParams;
    }

    public void ApplyDefaults(string field, MultiValueMap<string, string> collection)
    {
        // A field with no entry leaves the collection unchanged; for TEL, VOICE is added under
        // TYPE.
        if (!LegacyKnownParameters.ContainsKey(field)) return;

        foreach (KeyValuePair<String, String[]> entry in LegacyKnownParameters[field])
        {
            collection.AddRange(entry.Key, entry.Value);
        }
    }

    public void ResetState()
    {
        this.State.Reset();
    }

    /// <summary>
    /// Fixes the invaild value of types. If type value contains "," like "WORK,WORK", it has wrong format.
    /// </summary>
    /// <param name="vals">The vals.</param>
    /// <returns>Array of strings.</returns>
    public string[] SplitCompoundValues(string[] vals)
    {
        List<string> attr_list = null;
        for (int i = 0; i < vals.Length; ++i)
        {
            string val = vals[i];
            int commaPos = val.IndexOf(',');
            // Only the first comma counts, so "A,B,C" splits into "A" and "B,C".
            if (commaPos != -1)
            {
                foreach (string delim in VCardParameterNames.Names)
                {
                    // A split happens only when a listed name lies wholly before the comma and
                    // also occurs from the comma onward; "WORK,WORK" splits if WORK is listed.
                    int assortOnePos = val.IndexOf(delim, 0, commaPos);
                    var assortTwoPos = val.IndexOf(delim, commaPos);
                    if (assortOnePos != -1 && assortTwoPos != -1)
                    {
                        string assortOne = val.Substring(0, commaPos);
                        string assortTwo = val.Substring(commaPos + 1);
                        // The copy is made on the first split; each split value is removed from it
                        // and its halves are appended at the end.
                        if (attr_list == null)
                        {
                            attr_list = new List<string>();
                            attr_list.AddRange(vals);
                        }

                        // Unsplit values keep their order, and split halves are appended at the
                        // end; Remove drops the first equal entry.
                        attr_list.Remove(val);
                        attr_list.Add(assortOne);
                        attr_list.Add(assortTwo);
                        break;
                    }
                }
            }
        }

        // When nothing is split, the caller's own array is returned, not a copy.
        return attr_list != null ? attr_list.ToArray() : vals;
    }

    public void ParseProperty(string parameter, string[] paramtermeters)
    {
        // Unescaping happens in place first, so the ENCODING and PREF checks see unescaped text.
        EscapedStrings.UnescapeAll(paramtermeters);

        switch (parameter)
        {
            case "TYPE":
                EscapedStrings.ToUpperAll(paramtermeters);
                break;

            case "ENCODING":
                // Only a single ENCODING value changes State: "b" or "base64" in any case sets the
                // base64 flag, and any other single value clears it.
                if (paramtermeters.Length == 1)
                {
                    string encoding_type_data = paramtermeters[0];
                    this.State.SetBase64(StringHelpers.EqualsIgnoreCase(encoding_type_data, "b") || StringHelpers.EqualsIgnoreCase(encoding_type_data, "base64"));
                }

                break;

            case "PREF":
                long pref;
                // A PREF value that does not parse leaves the stored preference as it was.
                if (long.TryParse(paramtermeters[0], out pref))
                {
                    this.State.SetPreference(pref);
                }

                break;

            default:
                break;
        }
    }

    public string DecodeValue(string field, VCardContentType contentType, string value)
    {
        // The field is recorded on every call, before any early return.
        State.SetField(field);

        // KIND is lowercased whatever its content type is.
        if (field == "KIND")
            return value.ToLower();

        if (contentType != VCardContentType.Binary)
            return value;

        if (!StringHelpers.StartsWithIgnoreCase(value, @"data:"))
            return value;

        var base64start = value.IndexOf(@"base64");
        if (base64start == -1)
            return value;

        var dataDelimit = value.IndexOf(',');
        // The comma must come right after "base64", which is 6 characters long. So
        // "data:image/png;base64,QUJD" returns "QUJD". "base64" is matched case-sensitively,
        // unlike "data:".
        if (dataDelimit == -1 || dataDelimit != base64start + 6)
            return value;

        State.SetBase64(true);

        return value.Substring(dataDelimit + 1);
    }

    public void ApplyPreference(VCardRecord record)
    {
        var preferidNum = State.GetPreference();
        // With no stored preference, the record is left unchanged.
        if (preferidNum.HasValue)
            record.SetPref((int)preferidNum.Value);
    }

    public sealed class ParseState
    {
        private bool Included;
        private long? IncludedLong;
        private string LastField;
    }
}
