/*
 * Holds document metadata read from an XML part. Load parses the stream with XDocument and walks a
 * fixed element path. It reads four text children and then key/value pairs from property elements.
 * Every value goes through SetProperty, which maps known keys onto typed fields and stores the
 * rest in extraProperties. Dates go through ParseDate and the trusted flag through bool.TryParse.
 * The getters return null until a matching key has been loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZenbeMex
{
    /// <summary>
    /// Holds the metadata properties of a document.
    /// </summary>
    internal sealed class DocumentProperties2
    {
        /// <summary>
        /// Keys that SetProperty does not recognise; a repeated key overwrites the earlier value,
        /// and ExtraProperties hands out this dictionary itself through a read-only interface.
        /// </summary>
        private Dictionary<string, string> extraProperties = new Dictionary<string, string>();
        private string title;
        private string author;
        private string subject;
        private string keywords;
        private string company;
        private string producer;
        private DateTime? creationTime;
        private DateTime? modificationTime;
        private bool? isTrusted;
        /// <summary>
        /// Built once in the static constructor with Compiled and Singleline; ParseDate reads its
        /// named groups.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex DatePattern;

        static DocumentProperties2()
        {
            DatePattern = new System.Text.RegularExpressions.Regex(StringTable.cgza(1246904970), System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline);
        }

        public string Title()
        {
            return title;
        }

        private void SetTitle(string value)
        {
            title = value;
        }

        public string Author()
        {
            return author;
        }

        private void SetAuthor(string value)
        {
            author = value;
        }

        public string Subject()
        {
            return subject;
        }

        private void SetSubject(string value)
        {
            subject = value;
        }

        public string Keywords()
        {
            return keywords;
        }

        private void SetKeywords(string value)
        {
            keywords = value;
        }

        public string Company()
        {
            return company;
        }

        private void SetCompany(string value)
        {
            company = value;
        }

        public string Producer()
        {
            return producer;
        }

        private void SetProducer(string value)
        {
            producer = value;
        }

        public DateTime? CreationTime()
        {
            return creationTime;
        }

        private void SetCreationTime(DateTime? value)
        {
            creationTime = value;
        }

        public DateTime? ModificationTime()
        {
            return modificationTime;
        }

        private void SetModificationTime(DateTime? value)
        {
            modificationTime = value;
        }

        public bool? IsTrusted()
        {
            return isTrusted;
        }

        private void SetIsTrusted(bool? value)
        {
            isTrusted = value;
        }

        public System.Collections.Generic.IReadOnlyDictionary<string, string> ExtraProperties()
        {
            return extraProperties;
        }

        /// <summary>
        /// Returns null for null or empty text, for text the pattern does not match, and for a date
        /// part that fails the exact format, so a bad date never throws.
        /// </summary>
        private static DateTime? ParseDate(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            System.Text.RegularExpressions.Match m = DatePattern.Match(value);
            if (m.Success)
            {
                DateTime time;
                // A null format provider makes TryParseExact use the current culture.
                if (DateTime.TryParseExact(m.Groups[StringTable.cgza(1246925201)].Value, StringTable.cgza(1247031955), null, System.Globalization.DateTimeStyles.None, out time))
                {
                    // sign stays 0 when the sign group matches neither expected string, which
                    // cancels both offset adjustments below.
                    int sign = 0;
                    string signText = m.Groups[StringTable.cgza(1246904893)].Value;
                    if (signText == StringTable.cgza(1247195731))
                    {
                        sign = -1;
                    }
                    else if (signText == StringTable.cgza(1247037317))
                    {
                        sign = 1;
                    }
                    // A failed or empty group parse leaves 0, so missing offset parts add nothing;
                    // for example, sign -1 with hour group 5 and minute group 30 shifts the time
                    // by -5 hours and -30 minutes.
                    int.TryParse(m.Groups[StringTable.cgza(1246904874)].Value, out int utcOffsetHours);
                    int.TryParse(m.Groups[StringTable.cgza(1246904870)].Value, out int utcOffsetMinutes);
                    time = time.AddHours(utcOffsetHours * sign);
                    time = time.AddMinutes(utcOffsetMinutes * sign);
                    // SpecifyKind only relabels the value as UTC without converting it; the offset
                    // arithmetic above is the only shift applied.
                    time = DateTime.SpecifyKind(time, DateTimeKind.Utc);
                    return time;
                }
            }
            return null;
        }

        private void Load(DocumentStream stream, DocumentContext5 context)
        {
            // Null arguments leave every property unchanged instead of throwing.
            if ((stream == null) || (context == null))
            {
                return;
            }
            try
            {
                // The stream receives the context before its content is read.
                stream.cvwq(context);
                System.Xml.Linq.XDocument xDoc = System.Xml.Linq.XDocument.Load(stream.cvws().cdvs());
                // Each step is null-conditional, so a missing element leaves tmp null and nothing
                // is set.
                System.Xml.Linq.XElement element = xDoc?.Element(System.Xml.Linq.XName.Get(StringTable.cgza(1246904848), StringTable.cgza(1246904834)));
                System.Xml.Linq.XElement[] tmp = element?.Element(System.Xml.Linq.XName.Get(StringTable.cgza(1246904821), StringTable.cgza(1246904803)))?.Elements(System.Xml.Linq.XName.Get(StringTable.cgza(1247205199), StringTable.cgza(1246904803)))
                    .ToArray();

                if (tmp != null)
                {
                    // tmp.Elements() searches the children of every matched element, and
                    // FirstOrDefault takes the first match across all of them; the keywords lookup
                    // uses a different namespace from the other three.
                    string titleText = tmp.Elements().Where(x => x.Name == System.Xml.Linq.XName.Get(StringTable.cgza(1247037779), StringTable.cgza(1247107716))).FirstOrDefault()?.Value;
                    string authorText = tmp.Elements().Where(x => x.Name == System.Xml.Linq.XName.Get(StringTable.cgza(1246936208), StringTable.cgza(1247107716))).FirstOrDefault()?.Value;
                    string subjectText = tmp.Elements().Where(x => x.Name == System.Xml.Linq.XName.Get(StringTable.cgza(1247179057), StringTable.cgza(1247107716))).FirstOrDefault()?.Value;
                    string keywordsText = tmp.Elements().Where(x => x.Name == System.Xml.Linq.XName.Get(StringTable.cgza(1247084775), StringTable.cgza(1246904753))).FirstOrDefault()?.Value;
                    SetProperty(StringTable.cgza(1247084814), titleText);
                    SetProperty(StringTable.cgza(1247084794), authorText);
                    SetProperty(StringTable.cgza(1247084789), subjectText);
                    SetProperty(StringTable.cgza(1247084775), keywordsText);

                    // A property element matches by name in its own parent's namespace, and each
                    // of its children supplies one key/value pair from child elements in a fixed
                    // namespace.
                    foreach (System.Xml.Linq.XElement item in tmp.Elements().Where(x => x.Name == System.Xml.Linq.XName.Get("property", x.Parent.Name.NamespaceName)).Elements())
                    {
                        string key = item.Element(System.Xml.Linq.XName.Get(StringTable.cgza(1247146869), StringTable.cgza(1246905010)))?.Value;
                        string value = item.Element(System.Xml.Linq.XName.Get(StringTable.cgza(1247146850), StringTable.cgza(1246905010)))?.Value;

                        // Pairs with a missing or blank key, or a missing value, are dropped by
                        // SetProperty.
                        SetProperty(key, value);
                    }
                }
            }
            catch (Exception e)
            when (e is System.Xml.XmlException || e is System.NotImplementedException)
            {
            }
        }

        /// <summary>
        /// Ignores blank keys and null values, so a missing value never clears an existing
        /// property. Known keys are checked in order and set their typed field; anything else goes
        /// to extraProperties, last write wins.
        /// </summary>
        private void SetProperty(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key)) { return; }
            if (value == null) { return; }

            if (key == StringTable.cgza(1247084814))
            {
                SetTitle(value);
                return;
            }
            if (key == StringTable.cgza(1247084794))
            {
                SetAuthor(value);
                return;
            }
            if (key == StringTable.cgza(1247084789))
            {
                SetSubject(value);
                return;
            }
            if (key == StringTable.cgza(1247084775))
            {
                SetKeywords(value);
                return;
            }
            if (key == StringTable.cgza(1247084752))
            {
                SetCompany(value);
                return;
            }
            if (key == StringTable.cgza(1247084738))
            {
                SetProducer(value);
                return;
            }
            if (key == StringTable.cgza(1247084723))
            {
                // Unparsable date text still calls the setter with null, which overwrites any date
                // loaded earlier.
                SetCreationTime(ParseDate(value));
                return;
            }
            if (key == StringTable.cgza(1247084704))
            {
                SetModificationTime(ParseDate(value));
                return;
            }
            if (key == StringTable.cgza(1247084690))
            {
                // bool.TryParse accepts "true" and "false" in any letter case; other text stores
                // null.
                SetIsTrusted(bool.TryParse(value, out bool bool_res) ? bool_res : (bool?)null);
                return;
            }

            extraProperties[key] = value;
        }
    }
}
