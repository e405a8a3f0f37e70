    /// <summary>
    /// Holds a report's descriptive strings, items, properties and schema binding, tied to the zb
    /// instance given to the constructor. Items and Metadata are created lazily by their getters,
    /// while Properties exists from construction. CopyFrom copies another model's content into this
    /// one without touching Host or Metadata.
    /// </summary>
    internal sealed class ReportModel
    {
        internal string Title;

        internal EntryCollection6 Metadata;

        internal dec Items;

        internal InfoBlock Properties;
        [Tracked]
        internal SchemaInfo Binding;
        [Tracked]
        internal zb Host;

        internal string Label;

        internal string Description;

        internal string Category;

        internal string Identifier = StringPool.Lookup(-187911746);

        internal ReportModel(zb xlsbook)
        {
            Host = xlsbook;
            Properties = new InfoBlock();
        }

        internal void CopyFrom(ReportModel source, CopyContext context)
        {
            Identifier = source.Identifier;
            Category = source.Category;
            Description = source.Description;
            Label = source.Label;
            Title = source.Title;
            // When the source has no items, this model's Items is left as it was. Otherwise a
            // fresh collection replaces it and receives one gfq copy per source item, in order.
            int count = (source.Items != null) ? source.Items.Count : 0;
            if (count > 0)
            {
                Items = new dec(this);
            }

            for (int i = 0; i < count; i++)
            {
                gfq item = new gfq(Items);
                item.bemk(source.Items[i]);
                Items.alsk(item);
            }

            // Properties is not replaced: the source is passed to bfqr on the instance the
            // constructor created. Binding is replaced only when the source has one.
            if (source.Properties != null)
            {
                Properties.bfqr(source.Properties);
            }

            if (source.Binding != null)
            {
                Binding = new SchemaInfo(EnumCodec.bzoq(this));
                Binding.abgy(source.Binding, context);
            }
        }

        /// <summary>
        /// Creates Metadata on the first request; later calls return the same instance.
        /// </summary>
        internal EntryCollection6 GetMetadata()
        {
            if (Metadata == null)
            {
                Metadata = new EntryCollection6();
            }

            return Metadata;
        }

        internal Workbook3 GetContextHost()
        {
            return Host.qmn();
        }

        internal dec GetItems()
        {
            if (Items == null)
            {
                Items = new dec(this);
            }

            return Items;
        }

        public string GetDescription()
        {
            return Description;
        }

        public string GetCategory()
        {
            return Category;
        }
    }
