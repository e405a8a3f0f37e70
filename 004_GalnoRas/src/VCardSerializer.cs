/*
 * Converts VCard objects to and from vCard text. Serialize builds the card line by line through
 * FormatWithArguments and trims the trailing separator. Deserialize reads each field back with
 * regular expressions, falling back to older layouts for the name and phone lines. The REV and
 * LABEL lines that Serialize writes are never parsed.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using GalnoRas.Signature.Domain.Extensions;

/// <summary>
/// The vCard serializer
/// </summary>
internal sealed class VCardSerializer : FormattedTextBase, IDataSerializer
{
    /// <summary>
    /// Gets the birthday format.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly string DateFormat = "yyyyMMdd";

    /// <summary>
    /// Converts the specified object to a string.
    /// </summary>
    /// <param name="instance">The specified object.</param>
    /// <returns>The string that represents the current object.</returns>
    public string Serialize(object instance)
    {
        string result = string.Empty;
        // Any other object, including null, yields an empty string.
        if (instance is VCard)
        {
            VCard vc = instance as VCard;
            // The BEGIN and END value comes from the runtime type name upper-cased, so a class
            // named VCard writes VCARD.
            string vcardType = vc.GetType().Name.ToUpper();
            string str = string.Empty;
            str += this.FormatWithArguments("BEGIN:{0}", new object[] { vcardType });
            str += this.FormatWithArguments("VERSION:{0}", new object[] { vc.GetVersion() });
            // The N line orders last, first, middle name and initials with a trailing semicolon,
            // while the FN line puts first name before last.
            str += this.FormatWithArguments("N:{0};{1};{2};{3};", new object[] { vc.LastName, vc.FirstName, vc.MidddleName, vc.Initials });
            str += this.FormatWithArguments("FN:{0} {1}", new object[] { vc.FirstName, vc.LastName });
            str += this.FormatWithArguments("ORG:{0}", new object[] { vc.Company });
            str += this.FormatWithArguments("TITLE:{0}", new object[] { vc.JobTitle });
            str += this.FormatWithArguments("TEL;TYPE=WORK:{0}", new object[] { vc.WorkPhone });
            str += this.FormatWithArguments("TEL;TYPE=HOME:{0}", new object[] { vc.HomePhone });
            str += this.FormatWithArguments("TEL;TYPE=CELL:{0}", new object[] { vc.CellPhone });
            // A null address writes no ADR or LABEL line.
            str += this.SerializeAddress(vc.WorkAddress, "WORK");
            str += this.SerializeAddress(vc.HomeAddress, "HOME");
            str += this.FormatWithArguments("EMAIL:{0}", new object[] { vc.Email });
            str += this.FormatWithArguments("URL:{0}", new object[] { vc.Url });
            if (vc.BirthDay.HasValue)
                str += this.FormatWithArguments("BDAY:{0}", new object[] { vc.BirthDay.Value.ToString("yyyy-MM-dd") }); // RFC says that birthday field is [yyyy-MM-dd]
            // REV takes the current UTC time, so two serializations of the same card differ.
            str += this.FormatWithArguments("REV:{0}", new object[] { DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ") }); // RFC says [YYYYMMDD“T”hhmmss“Z”].
            str += this.FormatWithArguments("END:{0}", new object[] { vcardType });

            result = str.Remove(str.Length - this.GetValue().Length, this.GetValue().Length); //remove last next line symbol
        }
        return result;
    }

    /// <summary>
    /// Creates a new object from serialized vCard string.
    /// </summary>
    /// <typeparam name="T">Object type</typeparam>
    /// <param name="targetString">The serialized object data</param>
    /// <returns>The deserialized object</returns>
    public T Deserialize<T>(string targetString) where T : class
    {
        // T needs a public parameterless constructor for Activator.CreateInstance, and a T that is
        // not a VCard comes back as a fresh default instance.
        T model = (T)Activator.CreateInstance(typeof(T));
        if (model is VCard)
        {
            VCard vcard = model as VCard;
            // Each field stops at a semicolon, a line break or a caret, since a ^ after the first
            // position in a character class is literal. The N line must carry four
            // semicolon-separated fields, as Serialize writes; a shorter name line fails here and
            // falls to the older format.
            Regex nRegex = new Regex(@"N:(?<LNAME>[^;^\n^\r]*);(?<FNAME>[^;^\n^\r]*);(?<MNAME>[^;^\n^\r]*);(?<INITL>[^;^\n^\r]*)");
            var nMatch = nRegex.Match(targetString);
            if (nMatch.Success) // yes, it is new formatted data
            {
                vcard.FirstName = nMatch.Groups["FNAME"].Value;
                vcard.MidddleName = nMatch.Groups["MNAME"].Value;
                vcard.LastName = nMatch.Groups["LNAME"].Value;
                vcard.Initials = nMatch.Groups["INITL"].Value;
            }
            else // no, it is may be old cvard string
            {
                // BEGIN:VCARD and VERSION: both contain the text N:, so they are removed first;
                // otherwise the old pattern would match inside them instead of on the name line.
                string preparedString = targetString.Replace("BEGIN:VCARD", string.Empty).Replace("VERSION:", string.Empty);
                Regex oldRegex = new Regex(@"N:(?<NAME>[^;^\n^\r]*)");
                var oldMatch = oldRegex.Match(preparedString);
                if (oldMatch.Success)
                {
                    // The old name is split on spaces in first, middle, last, initials order. For
                    // example, 'John Smith' sets FirstName to John and LastName to Smith, while
                    // five or more parts set no name at all.
                    string[] nameParts = oldMatch.Groups["NAME"].Value.Split(' ');
                    if (nameParts.Length == 1)
                        vcard.FirstName = nameParts[0];
                    if (nameParts.Length == 2)
                    {
                        vcard.FirstName = nameParts[0];
                        vcard.LastName = nameParts[1];
                    }
                    if (nameParts.Length == 3)
                    {
                        vcard.FirstName = nameParts[0];
                        vcard.MidddleName = nameParts[1];
                        vcard.LastName = nameParts[2];
                    }
                    if (nameParts.Length == 4)
                    {
                        vcard.FirstName = nameParts[0];
                        vcard.MidddleName = nameParts[1];
                        vcard.LastName = nameParts[2];
                        vcard.Initials = nameParts[3];
                    }
                }
            }
            vcard.Company = this.ExtractData(targetString, "ORG:(?<DATA>[^;^\n^\r]*)");
            vcard.JobTitle = this.ExtractData(targetString, "TITLE:(?<DATA>[^;^\n^\r]*)");
            vcard.WorkPhone = this.ParsePhone(targetString, "WORK");
            vcard.HomePhone = this.ParsePhone(targetString, "HOME");
            vcard.CellPhone = this.ParsePhone(targetString, "CELL");
            vcard.Email = this.ExtractData(targetString, "EMAIL:(?<DATA>[^;^\n^\r]*)");
            vcard.Url = this.ExtractData(targetString, "URL:(?<DATA>[^;^\n^\r]*)");
            // Serialize writes BDAY as yyyy-MM-dd, which the exact yyyyMMdd parse in ParseDate
            // rejects, so such a value is read by its culture-based fallback.
            var bdString = this.ExtractData(targetString, "BDAY:(?<DATA>[^;^\n^\r]*)");
            vcard.BirthDay = this.ParseDate(bdString);
            // Both address patterns expect ADR;TYPE= and a colon, then an optional first field,
            // two semicolons and five fields. This is the layout SerializeAddress writes, with an
            // empty first field.
            vcard.WorkAddress = this.ParseAddress(targetString, "ADR;TYPE=WORK:[^;^\n^\r]*;;(?<STREET>[^;^\n^\r]*);(?<CITY>[^;^\n^\r]*);(?<STATE>[^;^\n^\r]*);(?<ZIP>[^;^\n^\r]*);(?<COUNTRY>[^;^\n^\r]*)");
            vcard.HomeAddress = this.ParseAddress(targetString, "ADR;TYPE=HOME:[^;^\n^\r]*;;(?<STREET>[^;^\n^\r]*);(?<CITY>[^;^\n^\r]*);(?<STATE>[^;^\n^\r]*);(?<ZIP>[^;^\n^\r]*);(?<COUNTRY>[^;^\n^\r]*)");
        }
        return model;
    }

    /// <summary>
    /// Parses the date.
    /// </summary>
    /// <param name="value">The string.</param>
    /// <returns>The date.</returns>
    private System.Nullable<System.DateTime> ParseDate(string value)
    {
        System.Nullable<System.DateTime> result = null;
        // null or empty input gives null.
        if (!string.IsNullOrEmpty(value))
        {
            System.DateTime dt;
            // The exact invariant format is tried first, so 19900517 gives 17 May 1990. Only if
            // that fails does DateTime.TryParse try the current culture, and text that neither
            // accepts gives null.
            if (DateTime.TryParseExact(value, DateFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
                result = dt;

            System.DateTime dtParsed;
            if (!result.HasValue && DateTime.TryParse(value, out dtParsed))
                result = dtParsed;
        }
        return result;
    }

    /// <summary>
    /// Serialize the <see cref="Address"/> instance.
    /// </summary>
    /// <param name="address">The <see cref="Address"/> instance.</param>
    /// <param name="type">The string that will be supplied to ADR and LABEL prefixes </param>
    /// <returns>The serialized data.</returns>
    private string SerializeAddress(Address address, string type)
    {
        string result = string.Empty;
        if (address != null)
        {
            result += this.FormatWithArguments("ADR;TYPE={0}:;;{1};{2};{3};{4};{5}", new object[] { type, address.Street, address.City, address.State, address.ZIP, address.Country });
            // The LABEL value embeds line breaks between the street, the city, state and ZIP part,
            // and the country.
            result += this.FormatWithArguments("LABEL;TYPE={0}:{1}\n{2}, {3} {4}\n{5}", new object[] { type, address.Street, address.City, address.State, address.ZIP, address.Country });
        }
        return result;
    }

    /// <summary>
    /// Parses the <see cref="Address"/> data.
    /// </summary>
    /// <param name="content">The string to parse.</param>
    /// <param name="pattern">The regular expression pattern.</param>
    /// <returns>The <see cref="Address"/> instance.</returns>
    private Address ParseAddress(string content, string pattern)
    {
        Address adr = null;
        Regex addressRegex = new Regex(pattern);
        var addressMatch = addressRegex.Match(content);
        // No match gives null, the same case for which SerializeAddress writes nothing.
        if (addressMatch.Success)
        {
            adr = new Address();
            adr.Street = addressMatch.Groups["STREET"].Value;
            adr.City = addressMatch.Groups["CITY"].Value;
            adr.State = addressMatch.Groups["STATE"].Value;
            adr.ZIP = addressMatch.Groups["ZIP"].Value;
            adr.Country = addressMatch.Groups["COUNTRY"].Value;
        }
        return adr;
    }

    /// <summary>
    /// Parses the phone.
    /// </summary>
    /// <param name="content">The string to parse.</param>
    /// <param name="type">The phone type (Work, Home or Cell).</param>
    /// <returns>The phone number.</returns>
    private string ParsePhone(string content, string type)
    {
        // Four tag layouts are tried in turn, and the first that yields non-empty data wins:
        // TYPE=x,VOICE, then TYPE=x;VOICE, then x;VOICE, then TYPE=x alone. The last is the form
        // Serialize writes, for example TEL;TYPE=WORK: for a work phone.
        var data = "(?<DATA>[^;^\n^\r]*)";
        var pattern = "TEL;TYPE=" + type + ",VOICE:";
        string result = this.ExtractData(content, pattern + data);
        if (string.IsNullOrEmpty(result))
        {
            pattern = "TEL;TYPE=" + type + ";VOICE:";
            result = this.ExtractData(content, pattern + data);
        }
        if (string.IsNullOrEmpty(result))
        {
            pattern = "TEL;" + type + ";VOICE:";
            result = this.ExtractData(content, pattern + data);
        }
        if (string.IsNullOrEmpty(result))
        {
            pattern = "TEL;TYPE=" + type + ":";
            result = this.ExtractData(content, pattern + data);
        }
        return result;
    }
}
