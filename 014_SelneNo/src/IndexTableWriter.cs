/// <summary>
/// Writes an index in PostScript statements. WriteEntry records each block's key with the current
/// stream position in a keyed list and writes a statement. WriteTableHeader writes the entry count
/// and each recorded position, then returns the stream offset where the header began.
/// </summary>
internal sealed class IndexTableWriter : PostScriptWriter {
    private readonly IntKeyedSortedList entries;
    public IndexTableWriter(System.IO.Stream a) : base(a) {
        entries = new IntKeyedSortedList();
        // The seed entry at key 0 makes GetEntryCount one larger than the number of WriteEntry
        // calls; the header loop starts at 1 to skip it.
        entries.AddEntry(0, 0);
    }
    public int GetEntryCount() {
        return entries.GetCount();
    }
    public void WriteEntry(ContentBlock a) {
        entries.AddEntry(a.ayyg(), (int) GetStream().Position);
        WriteStatement(StringTable.GetString(1522554102), HexEncoder.bsut(a.ayyg()));
    }
    public void WriteFooter() {
        WriteStatementEnd();
        WriteStatement(StringTable.GetString(1522554086));
    }
    public int WriteTableHeader() {
        int a = (int) GetStream().Position;
        WriteStatement(StringTable.GetString(1522883505));
        // The count written here includes the seed entry.
        WriteStatement(StringTable.GetString(1522554069), HexEncoder.bsut(entries.GetCount()));
        WriteStatement(StringTable.GetString(1522554073));
        for (int b = 1; b < entries.GetCount(); b++) {
            WriteStatement(StringTable.GetString(1522554032), HexEncoder.bsux((int) entries.GetValueAt(b)));
        }
        return a;
    }
}
