namespace GalnoRas.Metadata.Standards.Iptc
{
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Tagging;
    using System.Linq;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Serves as a set of records in IPTC package.
    /// </summary>
    [ComVisible(false)]
    public sealed class IptcRecordSet : CustomPackage
    {
        
        /// <summary>
        /// Initializes a new instance of the <see cref="IptcRecordSet"/> class.
        /// </summary>
        /// <param name="dataSets">The data sets.</param>
        public IptcRecordSet(IptcDataSet[] dataSets) : base(MetadataType.Iptc)
        {
            // A null array throws before anything is added. Each element goes through Add, so a
            // null element throws and data sets sharing a record number are merged into one
            // record.
            foreach (IptcDataSet dataSet in dataSets)
            {
                this.Add(dataSet);
            }
        }
        
        /// <summary>
        /// Sets IPTC Envelope Record.
        /// </summary>
        /// <value>The envelope record.</value>
        public IptcEnvelopeRecord EnvelopeRecord
        {
            // Write-only. Assigning null removes the envelope record instead of storing null.
            set
            {
                this.SetRecord((byte)IptcRecordType.EnvelopeRecord, value);
            }
        }
        
        /// <summary>
        /// Sets IPTC Application Record.
        /// </summary>
        /// <value>The application record.</value>
        public IptcApplicationRecord ApplicationRecord
        {
            // Write-only. Assigning null removes the application record instead of storing null.
            set
            {
                this.SetRecord((byte)IptcRecordType.ApplicationRecord, value);
            }
        }
        
        /// <summary>
        /// Gets the <see cref="IptcRecord"/> with the specified record number.
        /// </summary>
        /// <param name="recordNumber">The record number.</param>
        /// <value>The record.</value>
        public IptcRecord this[byte recordNumber]
        {
            get
            {
                // Records are stored under the key produced by FormatNumber, so every lookup must
                // format the number the same way.
                MetadataProperty property = this[IptcRecord.FormatNumber(recordNumber)];
                if (property != null)
                {
                    return property.Value.ToClass<IptcRecord>();
                }
                // There is no record with this number.
                return null;
            }
        }
        
        /// <summary>
        /// Gets the <see cref="IptcDataSet"/> with the specified record number and data set number.
        /// </summary>
        /// <param name="recordNumber">The record number.</param>
        /// <param name="dataSetNumber">The data set number.</param>
        /// <value>The data set.</value>
        public IptcDataSet this[byte recordNumber, byte dataSetNumber]
        {
            get
            {
                // Returns null whether the record is missing or the record has no such data set.
                IptcRecord record = this[recordNumber];
                if (record != null)
                {
                    return record[dataSetNumber];
                }
                return null;
            }
        }
        
        /// <summary>
        /// Serves as a set of records in IPTC package.
        ///  Sets the data set.
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        public void Set(IptcDataSet dataSet)
        {
            // Like Add, this creates the record on demand, but it passes the data set to
            // AddDataSet rather than MergeDataSet.
            Guard.ThrowIfNull(dataSet, "dataSet");
            this.EnsureRecord(dataSet.RecordNumber);
            this[dataSet.RecordNumber].AddDataSet(dataSet);
        }
        
        /// <summary>
        /// Serves as a set of records in IPTC package.
        ///  Adds the data set.
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        public void Add(IptcDataSet dataSet)
        {
            // The owning record is chosen by the data set's own RecordNumber, not by any caller
            // argument.
            Guard.ThrowIfNull(dataSet, "dataSet");
            this.EnsureRecord(dataSet.RecordNumber);
            this[dataSet.RecordNumber].MergeDataSet(dataSet);
        }
        
        private void EnsureRecord(byte recordNumber)
        {
            // The presence check and the later SetValue must use this same formatted key.
            // Otherwise an existing record could be replaced by an empty one.
            string key = IptcRecord.FormatNumber(recordNumber);
            if (!this.Dictionary.ContainsKey(key))
            {
                // Only the envelope and application numbers get their typed record classes; any
                // other number gets a plain IptcRecord.
                IptcRecordType type = (IptcRecordType)recordNumber;
                IptcRecord record;
                if (type == IptcRecordType.ApplicationRecord)
                {
                    record = new IptcApplicationRecord();
                }
                else if (type == IptcRecordType.EnvelopeRecord)
                {
                    record = new IptcEnvelopeRecord();
                }
                else
                {
                    record = new IptcRecord(recordNumber);
                }
                // Once the set has been committed, a newly created record is committed too, so it
                // matches the set's committed state.
                if (this.IsStoreReadOnly())
                {
                    record.CommitStore();
                }
                this.SetValue(key, (object)record);
            }
        }
        
        /// <summary>
        /// Removes the specified record number and data set number from the record set.
        /// </summary>
        /// <param name="recordNumber">The record number.</param>
        /// <param name="dataSetNumber">The data set number.</param>
        /// <returns>True if removed, false otherwise.</returns>
        public bool Remove(byte recordNumber, byte dataSetNumber)
        {
            // Returns false without touching anything when the record does not exist.
            IptcRecord record = this[recordNumber];
            if (record != null)
            {
                bool result = record.TryRemoveProperty(IptcDataSet.FormatKey(recordNumber, dataSetNumber));
                // A record left empty is dropped as well, so removing its last data set leaves no
                // empty record behind. The return value still reports only whether the data set
                // was removed.
                if (record.Count == 0)
                {
                    this.Remove(recordNumber);
                }
                return result;
            }
            return false;
        }
        
        /// <summary>
        /// Clears this IPTC Package instance.
        /// </summary>
        public void Clear()
        {
            this.RemoveAllProperties();
        }
        
        /// <summary>
        /// Removes the specified record number from the IPTC Package.
        /// </summary>
        /// <param name="recordNumber">The record number.</param>
        /// <returns>True if removed, false otherwise.</returns>
        public bool Remove(byte recordNumber)
        {
            return this.TryRemoveProperty(IptcRecord.FormatNumber(recordNumber));
        }
        
        /// <summary>
        /// Gets the IPTC Data Sets list.
        /// </summary>
        /// <returns>The data sets list.</returns>
        public IReadOnlyList<IptcDataSet> ToDataSetList()
        {
            MetadataProperty current = null;
            ReadOnlyList<IptcDataSet> dataSetList = new ReadOnlyList<IptcDataSet>();
            // Data sets come out record by record, in enumeration order. Each call builds a new
            // list.
            foreach (MetadataProperty x in this)
            {
                current = x;
                // Properties whose value is missing or null are skipped instead of being
                // converted.
                if (current.Value != null && !current.Value.IsNull())
                {
                    foreach (IptcDataSet dataSet in current.Value.ToClass<IptcRecord>())
                    {
                        dataSetList.AddItem(dataSet);
                    }
                }
            }
            return dataSetList;
        }
        
        /// <summary>
        /// Gets the IPTC Records list.
        /// </summary>
        /// <returns>The records list.</returns>
        public IReadOnlyList<IptcRecord> ToList()
        {
            MetadataProperty current = null;
            ReadOnlyList<IptcRecord> recordList = new ReadOnlyList<IptcRecord>();
            foreach (MetadataProperty property in this)
            {
                current = property;
                // Null-valued properties are skipped, so the list holds only real records.
                if (current.Value != null && !current.Value.IsNull())
                {
                    recordList.AddItem(current.Value.ToClass<IptcRecord>());
                }
            }
            return recordList;
        }
        
        /// <summary>
        /// Uses the record's own RecordNumber as the key, so a record cannot be stored under
        /// another number.
        /// </summary>
        internal void SetRecord(IptcRecord record)
        {
            Guard.ThrowIfNull(record, "record");
            this.SetRecord(record.RecordNumber, record);
        }
        
        internal override void CommitStore()
        {
            // The base store is committed first, then each record in its current state.
            base.CommitStore();
            foreach (IptcRecord record in this.ToList())
            {
                record.CommitStore();
            }
        }
        
        internal override bool HasPendingChanges()
        {
            // A change inside any record counts as pending even if the set's own properties are
            // unchanged.
            foreach (IptcRecord record in this.ToList())
            {
                if (record.HasPendingChanges())
                {
                    return true;
                }
            }
            return base.HasPendingChanges();
        }
        
        internal override MetadataProperty CreateProperty(string name, PropertyValue value)
        {
            // Record keys are not known in advance, so a descriptor is registered on first use. It
            // grants only Remove access and carries no tags, and it stays registered after the
            // property is gone.
            if (!this.GetDescriptors().ContainsKey(name))
            {
                this.GetDescriptors().Add(name, new PropertyDescriptor(name, MetadataPropertyType.Metadata, (PropertyAccessLevels.Remove), new PropertyTag[0]));
            }
            return base.CreateProperty(name, value);
        }
        
        private void SetRecord(byte recordNumber, IptcRecord record)
        {
            // A null record removes the key instead of storing null.
            if (record != null)
            {
                this.SetValue(IptcRecord.FormatNumber(recordNumber), (object)record);
                // Unlike EnsureRecord, this commits after the value has been stored.
                if (this.IsStoreReadOnly())
                {
                    record.CommitStore();
                }
            }
            else
            {
                this.RemoveProperty(IptcRecord.FormatNumber(recordNumber));
            }
        }
    }
}
