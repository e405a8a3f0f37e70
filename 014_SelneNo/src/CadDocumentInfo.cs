/*
 * Stores drawing header values in a dictionary keyed by header variable, where each entry holds a
 * list of value descriptors, plus a separate string-to-string map of custom properties and a
 * reader reference that can be set. The constructor creates the nested SummaryInformation with a
 * reference to its owner. That class reads and writes the owner's dictionary directly, so its
 * setters, GetProperties and GetVersion all see the same data. Summary access only looks at the
 * first descriptor in each list. Strings are written under group code Cad001, and numbers,
 * including dates and editing time, under Cad040.
 */
using System;
using System.Collections.Generic;

[Tag]
internal sealed partial class CadDocumentInfo
{
    /// <summary>
    /// Filled from outside through the live reference that GetProperties returns; the summary
    /// setters add entries to it on write.
    /// </summary>
    private Dictionary<DwgHeaderVariable, List<ValueDescriptorBase>> properties;
    private Dictionary<string, string> customProperties = new Dictionary<string, string>();

    private DocumentInfo reader;

    private readonly SummaryInformation summaryInfo;

    public CadDocumentInfo()
    {
        properties = new Dictionary<DwgHeaderVariable, List<ValueDescriptorBase>>();

        summaryInfo = new SummaryInformation(this);
    }

    /// <summary>
    /// Returns the dictionary itself rather than a copy, so changes a caller makes show up in
    /// GetVersion and in the summary getters.
    /// </summary>
    public Dictionary<DwgHeaderVariable, List<ValueDescriptorBase>> GetProperties()
    {
        return this.properties;
    }

    public Dictionary<string, string> GetCustomProperties()
    {
        return this.customProperties;
    }

    /// <summary>
    /// Reads the ACADVER entry and parses its text with Enum.Parse into an AutoCadVersion. The
    /// result is NONE when the key is absent, the list is null or does not hold exactly one entry,
    /// that entry is not a StringProperty, its text is null or empty, or parsing throws because the
    /// text matches no member.
    /// </summary>
    public AutoCadVersion GetVersion()
    {
        if (this.properties.ContainsKey(DwgHeaderVariable.ACADVER))
        {
            var values = this.properties[DwgHeaderVariable.ACADVER];
            if (values != null)
            {
                if (values.Count == 1)
                {
                    var value = values[0] as StringProperty;
                    if (value != null)
                    {
                        if (!string.IsNullOrEmpty(value.Value))
                        {
                            try
                            {
                                return (AutoCadVersion)Enum.Parse(typeof(AutoCadVersion), value.Value);
                            }
                            catch
                            {
                                return AutoCadVersion.NONE;
                            }
                        }
                    }
                }
            }
        }

        return AutoCadVersion.NONE;
    }

    public DocumentInfo GetReader()
    {
        return this.reader;
    }

    /// <summary>
    /// Internal, so only this assembly can attach the reader; GetReader returns null until this is
    /// called.
    /// </summary>
    internal void SetReader(DocumentInfo value)
    {
        this.reader = value;
    }

    public SummaryInformation GetSummaryInfo()
    {
        return this.summaryInfo;
    }

    [Tag]
    internal sealed partial class SummaryInformation : RecordBase
    {
        /// <summary>
        /// The document whose properties dictionary GetSetValue and StoreValue read and write, so
        /// each summary instance works on exactly one document's data.
        /// </summary>
        private readonly CadDocumentInfo owner;

        internal SummaryInformation(CadDocumentInfo value)
        {
            owner = value;
        }

        public string GetTitle()
        {
            return this.GetString(DwgHeaderVariable.TITLE);
        }

        public void SetTitle(string value)
        {
            this.StoreValue(DwgHeaderVariable.TITLE, value);
        }

        public string GetSubject()
        {
            return this.GetString(DwgHeaderVariable.SUBJECT);
        }

        public void SetSubject(string value)
        {
            this.StoreValue(DwgHeaderVariable.SUBJECT, value);
        }

        public string GetAuthor()
        {
            return this.GetString(DwgHeaderVariable.AUTHOR);
        }

        public void SetAuthor(string value)
        {
            this.StoreValue(DwgHeaderVariable.AUTHOR, value);
        }

        public string GetKeywords()
        {
            return this.GetString(DwgHeaderVariable.KEYWORDS);
        }

        public void SetKeywords(string value)
        {
            this.StoreValue(DwgHeaderVariable.KEYWORDS, value);
        }

        public string GetComments()
        {
            return this.GetString(DwgHeaderVariable.COMMENTS);
        }

        public void SetComments(string value)
        {
            this.StoreValue(DwgHeaderVariable.COMMENTS, value);
        }

        public string GetLastSavedBy()
        {
            return this.GetString(DwgHeaderVariable.LASTSAVEDBY);
        }

        public void SetLastSavedBy(string value)
        {
            this.StoreValue(DwgHeaderVariable.LASTSAVEDBY, value);
        }

        public string GetRevisionNumber()
        {
            return this.GetString(DwgHeaderVariable.REVISIONNUMBER);
        }

        public void SetRevisionNumber(string value)
        {
            this.StoreValue(DwgHeaderVariable.REVISIONNUMBER, value);
        }

        public string GetHyperlinkBase()
        {
            return this.GetString(DwgHeaderVariable.HYPERLINKBASE);
        }

        public void SetHyperlinkBase(string value)
        {
            this.StoreValue(DwgHeaderVariable.HYPERLINKBASE, value);
        }

        /// <summary>
        /// Stores the span as a fractional count of days under TDINDWG, so 36 hours becomes 1.5.
        /// </summary>
        public void SetEditingTime(TimeSpan value)
        {
            var doubleValue = ToDays(value);

            this.StoreValue(DwgHeaderVariable.TDINDWG, doubleValue);
        }

        /// <summary>
        /// Falls back to DateTime.MinValue when GetDate yields null, unlike the local variants
        /// below, which pass the null on to the caller.
        /// </summary>
        public DateTime GetCreateDate()
        {
            var result = this.GetDate(DwgHeaderVariable.TDCREATE);

            if ( result == null ) 
                return DateTime.MinValue;

            return result.Value;
        }

        public void SetCreateDate(DateTime value)
        {
            this.SetDate(DwgHeaderVariable.TDCREATE, value);
        }

        public DateTime GetUpdateDate()
        {
            var result = this.GetDate(DwgHeaderVariable.TDUPDATE);

            if ( result == null ) 
                return DateTime.MinValue;

            return result.Value;
        }

        public void SetUpdateDate(DateTime value)
        {
            this.SetDate(DwgHeaderVariable.TDUPDATE, value);
        }

        public DateTime? GetLocalCreateDate()
        {
            return this.GetDate(DwgHeaderVariable.TDUCREATE);
        }

        /// <summary>
        /// A null argument leaves any stored value in place rather than clearing it; the same holds
        /// for SetLocalUpdateDate.
        /// </summary>
        public void SetLocalCreateDate(DateTime? value)
        {
            if (value != null)
            {
                this.SetDate(DwgHeaderVariable.TDUCREATE, value.Value);
            }
        }

        public DateTime? GetLocalUpdateDate()
        {
            return this.GetDate(DwgHeaderVariable.TDUUPDATE);
        }

        public void SetLocalUpdateDate(DateTime? value)
        {
            if (value != null)
            {
                this.SetDate(DwgHeaderVariable.TDUUPDATE, value.Value);
            }
        }

        private static TimeSpan FromDays(double value)
        {
            return TimeSpan.FromDays(value);
        }

        private static double ToDays(TimeSpan value)
        {
            return value.TotalDays;
        }

        /// <summary>
        /// Converts by a fixed offset of 2415019 days against the OLE Automation day count, so an
        /// OADate of 0 becomes 2415019 and 2.5 becomes 2415021.5; ToJulianDate applies the reverse
        /// shift.
        /// </summary>
        private static DateTime FromJulianDate(double value)
        {
            return DateTime.FromOADate(value - 2415019);
        }

        private static double ToJulianDate(DateTime value)
        {
            return value.ToOADate() + 2415019;
        }

        /// <summary>
        /// Decodes a number whose integer part packs year*10000 + month*100 + day and whose
        /// fraction, multiplied by 1e8, packs hour*1000000 + minute*10000 + second*100 +
        /// hundredths. The hundredths become milliseconds by multiplying by 10. The result is
        /// marked UTC, and out-of-range fields make the DateTime constructor throw.
        /// </summary>
        private static DateTime FromCalendarDate(double value)
        {
            var days = (int)Math.Truncate(value);
            var timeFraction = (int)((value - days) * 100000000);

            var year = days / 10000;
            var month = days % 10000 / 100;
            var day = days % 100;
            var hour = timeFraction / 1000000;
            var minute = timeFraction % 1000000 / 10000;
            var second = timeFraction % 10000 / 100;
            var fraction = timeFraction % 100;
            return new DateTime(year, month, day, hour, minute, second, fraction * 10, DateTimeKind.Utc);
        }

        /// <summary>
        /// Returns the first descriptor for the key only when it has type T and reports IsSet; a
        /// missing key, a descriptor of another type or an unset value gives null.
        /// </summary>
        private T GetSetValue<T>(DwgHeaderVariable hash)
            where T : ValueDescriptorBase
        {
            List<ValueDescriptorBase> list;
            if (this.owner.properties.TryGetValue(hash, out list))
            {
                var value = list[0] as T;
                if (value != null)
                {
                    if (value.IsSet)
                    {
                        return value;
                    }
                }
            }

            return default(T);
        }

        /// <summary>
        /// Dates are written as the double produced by ToJulianDate, which goes through the Cad040
        /// numeric path.
        /// </summary>
        private void SetDate(DwgHeaderVariable hash, DateTime value)
        {
            var doubleValue = ToJulianDate(value);

            this.StoreValue(hash, doubleValue);
        }

        /// <summary>
        /// Finds or creates the key's list, makes sure its first element is a descriptor for the
        /// value, then sets the value under the given group code. An existing first entry of type T
        /// is reused. An entry of another type is replaced in place by a new column from
        /// ColumnFactory. A missing key gets a new one-element list. Any other elements of the list
        /// are left untouched.
        /// </summary>
        private void StoreValue<T>(DwgHeaderVariable title, CadGroupCode tAttribute, object value) where T : ValueDescriptorBase
        {
            ValueDescriptorBase result = null;

            List<ValueDescriptorBase> list;
            if (this.owner.properties.TryGetValue(title, out list))
            {
                result = list[0] as T;
                if (result == null)
                {
                    result = ColumnFactory.CreateOptionalColumnNamed(tAttribute, AttributeFlag.Cad022, string.Empty);
                    list[0] = result;
                }
            }
            else
            {
                var listValues = new List<ValueDescriptorBase>();
                this.owner.properties.Add(title, listValues);
                result = ColumnFactory.CreateOptionalColumnNamed(tAttribute, AttributeFlag.Cad022, string.Empty);
                listValues.Add(result);
            }

            result.SetValue(tAttribute, value);
        }

        private void StoreValue(DwgHeaderVariable title, string value)
        {
            this.StoreValue<StringProperty>(title, CadGroupCode.Cad001, value);
        }

        private void StoreValue(DwgHeaderVariable title, double value)
        {
            this.StoreValue<DoubleProperty>(title, CadGroupCode.Cad040, value);
        }
    }
}
