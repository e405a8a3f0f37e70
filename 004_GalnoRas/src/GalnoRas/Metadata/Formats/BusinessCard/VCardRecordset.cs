/*
 * Finds vCard records stored in the package's property map, either by walking every stored entry
 * or by reading the single entry filed under one record name. ForEachRecord feeds FindRecords,
 * which keeps the records of the requested class that pass a predicate. GetRecordsByName keeps
 * only the records of the requested class. Both return null instead of an empty array when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Abstract record set of VCard.
    /// </summary>
    [ComVisible(false)]
    public partial class VCardRecordset : VCardBasePackage
    {
        internal void ForEachRecord(Action<VCardRecord> recordHandler)
        {
            // A package with no property map has no records, so the handler is never called.
            if (GetPropertyMap() == null)
                return;

            foreach (var property in GetPropertyMap().Values)
            {
                // The cast succeeds only when the stored array really holds records; other entries
                // give null and are skipped.
                VCardRecord[] actualRecordSet = property.Value.ToArray<MetadataPackage>() as VCardRecord[];
                if (actualRecordSet == null) continue;

                foreach (VCardRecord record in actualRecordSet)
                {
                    if (record != null) recordHandler(record);
                }
            }
        }

        internal T[] FindRecords<T>(Predicate<T> predicate) where T : VCardRecord
        {
            var recordsHelper = new
            {
                Predicate = predicate,
                Records = new List<T>()
            };

            ForEachRecord(record =>
            {
                var testingRecord = record as T;
                if (testingRecord != null && recordsHelper.Predicate(testingRecord))
                    recordsHelper.Records.Add(testingRecord);

            });

            // Callers must check for null, because no match gives null, not an empty array.
            return recordsHelper.Records.Count > 0 ? recordsHelper.Records.ToArray() : null;
        }

        internal TRecord[] GetRecordsByName<TRecord>(string recordName) where TRecord : VCardRecord
        {
            VCardRecord[] records = GetValue(ValueHelpers4.ToRecordsName(recordName)).ToArray<VCardRecord>();
            if (records == null)
                return null;
            List<TRecord> typedRecords = new List<TRecord>();
            foreach (VCardRecord rec in records)
            {
                // Records of another class filed under the same name are dropped; if none remain,
                // the result is null.
                TRecord item = rec as TRecord;
                if(item != null)
                    typedRecords.Add(item);
            }
            return typedRecords.Count > 0 ?  typedRecords.ToArray() : null;
        }

        private T[] GetRecordsVisuallyByType<T>(string recordName) where T : VCardRecord
        {
            return GetValue(ValueHelpers4.ToRecordsName(recordName)).ToArray<T>();
        }
    }
}
