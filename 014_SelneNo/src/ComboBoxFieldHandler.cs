/// <summary>
/// Writes and reads combo box form fields. On write, the selected index goes into the field
/// options, and the font, items and size go into the extras. On read, each value is restored only
/// when its key is present, so missing keys keep the defaults of the blank field made by
/// CreateField. Key names come from StringTable by numeric id. CanWrite limits the handler to combo
/// box nodes.
/// </summary>
internal sealed class ComboBoxFieldHandler : FormFieldSerializerBase
    {
        /// <summary>
        /// The same id serves both writing and reading, so changing one id breaks round-tripping
        /// for that key.
        /// </summary>
        private const int ElementNameId = 1522550625;
        private const int SelectedIndexKeyId = 1522550653;
        private const int FontKeyId = 1522549937;
        private const int ItemsKeyId = 1522550614;
        private const int SizeKeyId = 1522694524;

        public ComboBoxFieldHandler() { }

        protected override string GetElementName() => StringTable.GetString(ElementNameId);

        public override bool CanWrite(Aspose.Rendering.GarmenixNode node) => node is Aspose.Rendering.GarmenixComboBox;

        protected override void WriteFieldOptions(Aspose.Rendering.GarmenixFormField field, LazyStreamReader writer) =>
            writer.Reader().SetInt(StringTable.GetString(SelectedIndexKeyId), ((Aspose.Rendering.GarmenixComboBox)field).GetSelectedIndex());

        protected override void WriteFieldExtras(Aspose.Rendering.GarmenixFormField field, LazyStreamReader writer)
        {
            var comboBox = field as Aspose.Rendering.GarmenixComboBox;
            writer.Reader().Set(StringTable.GetString(FontKeyId), comboBox.GetFont());

            // The items are copied into an array of exactly the current count before they are
            // stored, so the stored value is a snapshot.
            var items = new string[comboBox.GetItems().Count];
            comboBox.GetItems().CopyTo(items);
            writer.Reader().Set(StringTable.GetString(ItemsKeyId), items);

            writer.Reader().Set(StringTable.GetString(SizeKeyId), comboBox.GetSize());
        }

        protected override void ReadFieldExtras(Aspose.Rendering.GarmenixFormField field, GarmenixNodeReader reader)
        {
            var comboBox = field as Aspose.Rendering.GarmenixComboBox;
            int selectedIndex;
            // Every read is optional. An absent or unreadable key leaves the property untouched,
            // not reset.
            if (reader.TryReadInt32(StringTable.GetString(SelectedIndexKeyId), out selectedIndex))
            {
                comboBox.SetSelectedIndex(selectedIndex);
            }

            System.Collections.Generic.List<string> items;
            if (reader.TryReadStringList(StringTable.GetString(ItemsKeyId), out items))
            {
                comboBox.SetItems(items);
            }

            System.Drawing.SizeF size;
            if (reader.TryReadSizeF(StringTable.GetString(SizeKeyId), out size))
            {
                comboBox.SetSize(size);
            }

            TextFont font;
            if (reader.TryReadFont(StringTable.GetString(FontKeyId), out font))
            {
                comboBox.SetFont(font);
            }
        }

        /// <summary>
        /// Supplies the empty combo box that ReadFieldExtras then fills in.
        /// </summary>
        protected override Aspose.Rendering.GarmenixFormField CreateField() => new Aspose.Rendering.GarmenixComboBox();
    }
