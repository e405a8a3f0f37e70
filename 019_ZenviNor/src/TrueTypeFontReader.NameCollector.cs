/*
 * Collects the candidate strings for one kind of font name while the reader walks the name
 * records; SelectBest picks one after the walk ends.
 */
using System.Collections.Generic;

internal sealed partial class TrueTypeFontReader
{
    private sealed partial class NameCollector
    {
        private List<NameRecord> records = new List<NameRecord>();

        public NameCollector()
        {
        }

        public void AddRecord(string text, ushort platformId, bool isEnglish)
        {
            // Null or empty text is dropped, so SelectBest returns either null or a non-empty
            // string.
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            records.Add(new NameRecord(text, platformId, isEnglish));
        }

        public string SelectBest()
        {
            if (records.Count == 0)
            {
                return null;
            }
            // Priority is the first English record, else the first whose platform equals the
            // registry's format version, else the first record added.
            NameRecord record = records.Find((NameRecord candidate) => candidate.IsEnglish);
            if (record == null)
            {
                record = records.Find((NameRecord candidate) => candidate.PlatformId == ClassRegistry.GetInstance().GetFormatVersion());
            }
            if (record == null)
            {
                record = records[0];
            }
            return record.Text;
        }
    }
}
