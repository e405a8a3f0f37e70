/// <summary>
/// Parse runs three steps in a fixed order. ReadSettings decodes the byte array into a
/// ReportSettings. LinkItems applies two decoded tables to that object's items. ClearEntries then
/// empties its raw entry map. The settings field carries the result between the steps, so LinkItems
/// and ClearEntries work only after Parse has assigned it.
/// </summary>
internal sealed class DocumentParser {
    private ReportSettings settings;
    public DocumentParser() {
    }
    /// <summary>
    /// This is the fixed order in which present entries are decoded in ReadSettings.
    /// </summary>
    private static string[] entryKeys = new string[]{StringTable.d(2013325469), StringTable.d(2013325500), StringTable.d(2013325513), StringTable.d(2013329274), StringTable.d(2013325440), StringTable.d(2013329271), StringTable.d(2013329249), StringTable.d(2013321092), StringTable.d(2013318259), StringTable.d(2013320189), StringTable.d(2013329199)};
    public ReportSettings Parse(byte[] data) {
        settings = this.ReadSettings(data);
        this.LinkItems();
        this.ClearEntries();
        return settings;
    }
    private ReportSettings ReadSettings(byte[] data) {
        ReportSettings result;
        BinaryDataReader reader = new BinaryDataReader(data);
        result = new ReportSettings();
        // The first four bytes must match a fixed tag, and a mismatch throws before any further
        // reading.
        if (reader.lin(0u, 4u) != StringTable.d(2013320160)) {
            throw new System.Exception(StringTable.d(2013320151));
        }
        result.SetOffsetX(reader.lio(default(System.Nullable<uint>)));
        // OffsetX must lie in 1..100. For example, 0 or 101 throws.
        if (result.OffsetX() <= 0 || result.OffsetX() > 100) {
            throw new System.Exception(StringTable.d(2013320131));
        }
        result.SetOffsetY(reader.lio(default(System.Nullable<uint>)));
        result.SetStride(reader.lio(default(System.Nullable<uint>)));
        result.SetFlags(reader.lio(default(System.Nullable<uint>)));
        // The value this call returns is discarded, but the checks that follow expect
        // result.Entries() to be populated afterwards.
        new f4(reader.d()).B4iFd(reader, result);
        // Three keys are required, and a missing one throws.
        if (!result.Entries().ContainsKey(StringTable.d(2013325469)) || !result.Entries().ContainsKey(StringTable.d(2013325513)) || !result.Entries().ContainsKey(StringTable.d(2013318259))) {
            throw new System.Exception(StringTable.d(2013320096));
        }
        foreach (string key in entryKeys) {
            if (result.Entries().ContainsKey(key)) {
                // Each present key's decoded value is stored through the indexer under the same
                // key. Absent keys are skipped.
                result[key] = result.Entries()[key].B4iFd(reader, result);
            }
        }
        return result;
    }
    private void LinkItems() {
        System.Collections.Generic.Dictionary<string, object> assignments = settings[StringTable.d(2013325513)];
        int index;
        UShortShortPair pair;
        System.Collections.Generic.Dictionary<string, object> pairs = settings[StringTable.d(2013329271)];
        foreach (System.Collections.Generic.KeyValuePair<string, object> assignment in assignments) {
            string key;
            uint itemIndex;
            key = assignment.Key;
            // The key is integer text and the value must be a boxed uint item index. int.Parse
            // throws on non-numeric keys.
            itemIndex = (uint)assignment.Value;
            settings.Items()[(int)itemIndex].jfv().Add(int.Parse(key));
        }
        foreach (System.Collections.Generic.KeyValuePair<string, object> entry in pairs) {
            index = int.Parse(entry.Key);
            pair = (UShortShortPair)entry.Value;
            // The pair's first value is applied only while jfx() is zero. The second value is
            // always applied, as a double.
            if (settings.Items()[index].jfx() == 0) {
                settings.Items()[index].d(pair.GetFirst());
            }
            settings.Items()[index].n((double)pair.GetSecond());
        }
    }
    private void ClearEntries() {
        // Runs after linking, so the returned settings always has an empty Entries map.
        settings.Entries().Clear();
    }
}
