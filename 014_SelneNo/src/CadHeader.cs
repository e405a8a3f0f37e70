/*
 * Keeps a CAD document's header variables as lists of objects keyed by header attribute, alongside
 * a free string dictionary and document metadata. The nested properties class reaches into its
 * owner's variable dictionary directly, so its setters change the same lists that
 * GetHeaderVariables hands out. Text values are stored as Cad001 string entries and numbers as
 * Cad040 double entries; dates are first turned into Julian day numbers. GetAcadVersion reads the
 * ACADVER entry and falls back to NONE whenever it cannot produce a version.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using System;
using System.Collections.Generic;

[LabelAttribute]
internal sealed partial class CadHeader
{
    /// <summary>
    /// Only the first element of each list is read or written by the code in this class.
    /// </summary>
    private Dictionary<CadConsts.CadHeaderAttribute, List<CadObjectBase>> headerVariables;
    private readonly CadHeaderProperties headerProperties;
    private DocumentMetadata documentInfo;
    private Dictionary<string, string> headerStrings;

    public CadHeader()
    {
        this.headerStrings = new Dictionary<string, string>();
        this.headerVariables = new Dictionary<CadConsts.CadHeaderAttribute, List<CadObjectBase>>();
        // Built with this instance as owner, so both objects work on the one headerVariables
        // dictionary.
        this.headerProperties = new CadHeaderProperties(this);
    }

    public Dictionary<CadConsts.CadHeaderAttribute, List<CadObjectBase>> GetHeaderVariables()
    {
        return this.headerVariables;
    }

    public Dictionary<string, string> GetHeaderStrings()
    {
        return this.headerStrings;
    }

    public CadConsts.CadAcadVersion GetAcadVersion()
    {
        // A version is returned only when the list holds exactly one CadStringEntry with a
        // non-empty value that Enum.Parse accepts; every other case ends in NONE.
        if (this.headerVariables.ContainsKey(CadConsts.CadHeaderAttribute.ACADVER))
        {
            List<CadObjectBase> list = this.headerVariables[CadConsts.CadHeaderAttribute.ACADVER];
            if ((list != null) && (list.Count == 1))
            {
                CadStringEntry entry = list[0] as CadStringEntry;
                if ((entry != null) && !string.IsNullOrEmpty(entry.GetValue52()))
                {
                    try
                    {
                        // Enum.Parse is case-sensitive here and also takes numeric text. A value
                        // such as "7" yields that number cast to the enum even when no member has
                        // it, while an unknown name throws and is caught below.
                        return (CadConsts.CadAcadVersion) Enum.Parse(typeof(CadConsts.CadAcadVersion), entry.GetValue52());
                    }
                    catch
                    {
                        return CadConsts.CadAcadVersion.NONE;
                    }
                }
            }
        }
        return CadConsts.CadAcadVersion.NONE;
    }

    public DocumentMetadata GetDocumentInfo()
    {
        return this.documentInfo;
    }

    internal void SetDocumentInfo(DocumentMetadata value)
    {
        this.documentInfo = value;
    }

    public CadHeaderProperties GetHeaderProperties()
    {
        return this.headerProperties;
    }

    // Nested Types
    [LabelAttribute]
    internal sealed partial class CadHeaderProperties : DocumentPropertiesBase
    {
        /// <summary>
        /// The header whose variable dictionary every getter and setter below reads and writes.
        /// </summary>
        private readonly CadHeader owner;

        internal CadHeaderProperties(CadHeader owner)
        {
            this.owner = owner;
        }

        // Properties
        public string Title()
        {
            return this.GetString(CadConsts.CadHeaderAttribute.TITLE);
        }

        public void SetTitle(string value)
        {
            this.SetValue(CadConsts.CadHeaderAttribute.TITLE, value);
        }

        public string Subject()
        {
            return this.GetString(CadConsts.CadHeaderAttribute.SUBJECT);
        }

        public void SetSubject(string value)
        {
            this.SetValue(CadConsts.CadHeaderAttribute.SUBJECT, value);
        }

        public string Author()
        {
            return this.GetString(CadConsts.CadHeaderAttribute.AUTHOR);
        }

        public void SetAuthor(string value)
        {
            this.SetValue(CadConsts.CadHeaderAttribute.AUTHOR, value);
        }

        public string Keywords()
        {
            return this.GetString(CadConsts.CadHeaderAttribute.KEYWORDS);
        }

        public void SetKeywords(string value)
        {
            this.SetValue(CadConsts.CadHeaderAttribute.KEYWORDS, value);
        }

        public string Comments()
        {
            return this.GetString(CadConsts.CadHeaderAttribute.COMMENTS);
        }

        public void SetComments(string value)
        {
            this.SetValue(CadConsts.CadHeaderAttribute.COMMENTS, value);
        }

        public string LastSavedBy()
        {
            return this.GetString(CadConsts.CadHeaderAttribute.LASTSAVEDBY);
        }

        public void SetLastSavedBy(string value)
        {
            this.SetValue(CadConsts.CadHeaderAttribute.LASTSAVEDBY, value);
        }

        public string RevisionNumber()
        {
            return this.GetString(CadConsts.CadHeaderAttribute.REVISIONNUMBER);
        }

        public void SetRevisionNumber(string value)
        {
            this.SetValue(CadConsts.CadHeaderAttribute.REVISIONNUMBER, value);
        }

        public string HyperlinkBase()
        {
            return this.GetString(CadConsts.CadHeaderAttribute.HYPERLINKBASE);
        }

        public void SetHyperlinkBase(string value)
        {
            this.SetValue(CadConsts.CadHeaderAttribute.HYPERLINKBASE, value);
        }

        /// <summary>
        /// Stored as fractional days under TDINDWG; 36 hours becomes 1.5.
        /// </summary>
        public void SetTotalEditingTime(TimeSpan value)
        {
            double num = ToDays(value);
            this.SetValue(CadConsts.CadHeaderAttribute.TDINDWG, num);
        }

        public DateTime CreateDate()
        {
            // A missing value comes back as DateTime.MinValue rather than null; the UTC getters
            // below keep the null.
            DateTime? nullable = this.GetDate(CadConsts.CadHeaderAttribute.TDCREATE);
            if (nullable == null)
            {
                return DateTime.MinValue;
            }
            return nullable.Value;
        }

        public void SetCreateDate(DateTime value)
        {
            this.SetDate(CadConsts.CadHeaderAttribute.TDCREATE, value);
        }

        public DateTime UpdateDate()
        {
            DateTime? nullable = this.GetDate(CadConsts.CadHeaderAttribute.TDUPDATE);
            if (nullable == null)
            {
                return DateTime.MinValue;
            }
            return nullable.Value;
        }

        public void SetUpdateDate(DateTime value)
        {
            this.SetDate(CadConsts.CadHeaderAttribute.TDUPDATE, value);
        }

        public DateTime? CreateDateUtc()
        {
            return this.GetDate(CadConsts.CadHeaderAttribute.TDUCREATE);
        }

        public void SetCreateDateUtc(DateTime? value)
        {
            // A null argument leaves any stored value untouched, so this setter cannot clear the
            // entry.
            if (value != null)
            {
                this.SetDate(CadConsts.CadHeaderAttribute.TDUCREATE, value.Value);
            }
        }

        public DateTime? UpdateDateUtc()
        {
            return this.GetDate(CadConsts.CadHeaderAttribute.TDUUPDATE);
        }

        public void SetUpdateDateUtc(DateTime? value)
        {
            if (value != null)
            {
                this.SetDate(CadConsts.CadHeaderAttribute.TDUUPDATE, value.Value);
            }
        }

        private static TimeSpan FromDays(double days)
        {
            return TimeSpan.FromDays(days);
        }

        private static double ToDays(TimeSpan value)
        {
            return value.TotalDays;
        }

        /// <summary>
        /// Subtracts the same 2415019 that ToJulianDate adds, so the two conversions undo each
        /// other; a stored 2460019.5 becomes OLE Automation date 45000.5.
        /// </summary>
        private static DateTime FromJulianDate(double julianDate)
        {
            return DateTime.FromOADate(julianDate - 2415019);
        }

        private static double ToJulianDate(DateTime value)
        {
            // ToOADate counts days with the time of day as a fraction, so midday adds .5; the
            // float constant is exact because 2415019 is below 2^24.
            return (value.ToOADate() + 2415019f);
        }

        /// <summary>
        /// Splits a packed value into date digits before the point and time digits after it, scaled
        /// by 1e8. The year takes the first four digits and each other component its own pair.
        /// </summary>
        private static DateTime FromPackedDateTime(double packed)
        {
            int datePart = (int) Math.Truncate(packed);
            int timePart = (int) ((packed - datePart) * 100000000);
            // For an integer part of 12345678 these divisions give year 1234, month 56 and day 78,
            // which the constructor below would reject.
            int year = datePart / 10000;
            int month = datePart % 10000 / 100;
            int day = datePart % 100;
            int hour = timePart / 1000000;
            int minute = timePart % 1000000 / 10000;
            int second = timePart % 10000 / 100;
            int hundredths = timePart % 100;
            // Hundredths are multiplied by 10 to give milliseconds (45 becomes 450), and the
            // result is marked UTC. The DateTime constructor throws ArgumentOutOfRangeException
            // when any component is out of range, such as a month of 13.
            return new DateTime(year, month, day, hour, minute, second, hundredths * 10, DateTimeKind.Utc);
        }

        /// <summary>
        /// Returns the first list entry only when it is a T and IsLocked reports true; otherwise,
        /// including for a missing key, it returns default(T), which is null for these reference
        /// types. A key present with an empty list throws from the indexer.
        /// </summary>
        private T GetEntry<T>(CadConsts.CadHeaderAttribute key) where T: CadObjectBase
        {
            List<CadObjectBase> list;
            if (this.owner.headerVariables.TryGetValue(key, out list))
            {
                T local = list[0] as T;
                if ((local != null) && local.IsLocked())
                {
                    return local;
                }
            }
            return default(T);
        }

        private void SetDate(CadConsts.CadHeaderAttribute key, DateTime value)
        {
            // Dates go through ToJulianDate and are stored as double entries, so they share the
            // Cad040 path with editing time.
            double num = ToJulianDate(value);
            this.SetValue(key, num);
        }

        /// <summary>
        /// When the key exists but its first entry has the wrong type, a fresh entry is created,
        /// written, and stored in place of that first entry.
        /// </summary>
        private void SetValue<T>(CadConsts.CadHeaderAttribute key, CadEntityAttribute attribute, object value) where T: CadObjectBase
        {
            List<CadObjectBase> list;
            CadObjectBase entry = null;
            // An existing first entry of type T is reused as is, with no IsLocked check, unlike
            // GetEntry; a missing key gets a new one-item list added before the write.
            if (this.owner.headerVariables.TryGetValue(key, out list))
            {
                entry = list[0] as T;
                if (entry == null)
                {
                    // The fresh entry comes from CadAttributeFactory for the given attribute with
                    // an empty initial value and replaces only index 0; later entries in the list
                    // are kept.
                    entry = CadAttributeFactory.Create(attribute, AttributeDataKind.Simple, string.Empty);
                    list[0] = entry;
                }
            }
            else
            {
                List<CadObjectBase> list2 = new List<CadObjectBase>();
                this.owner.headerVariables.Add(key, list2);
                entry = CadAttributeFactory.Create(attribute, AttributeDataKind.Simple, string.Empty);
                list2.Add(entry);
            }
            entry.SetValue(attribute, value);
        }

        private void SetValue(CadConsts.CadHeaderAttribute key, string value)
        {
            this.SetValue<CadStringEntry>(key, CadEntityAttribute.Cad001, value);
        }

        private void SetValue(CadConsts.CadHeaderAttribute key, double value)
        {
            // Every number, including converted dates and editing time, lands here as a
            // CadDoubleProperty under Cad040.
            this.SetValue<CadDoubleProperty>(key, CadEntityAttribute.Cad040, value);
        }
    }
}
