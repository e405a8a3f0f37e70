/*
 * Skips a fixed header, discards the first record from the stream, and builds a ValueTable from
 * the entries of the second record's channel table; HasOutput reports whether that table holds
 * values.
 */
using System;
using System.Text;


internal sealed class ChannelLoader : CellContext {
    private ChannelReader reader;
    private readonly ChannelRecord record;
    private readonly ValueTable values;

    internal ChannelLoader(DataReader stream) {
        reader = new ChannelReader(stream);
        // Reads are sequential, so the header must be skipped before both record reads for them to
        // land on the records.
        SkipHeader();
        reader.ReadRecord();
        record = reader.ReadRecord();
        ChannelTable table = new ChannelTable(record.GetData());
        values = new ValueTable(table.GetEntries());
    }

    internal bool HasOutput() {
        return values.GetValues() != null;
    }

    private void SkipHeader() {
        reader.ReadWord();
        reader.ReadWord();
        reader.ReadWord();
        reader.ReadDoubleWord();
    }

    internal override void Emit(StringRecord writer) {
        throw new NotImplementedException(ResourceStrings.GetString(-1405742623));
    }
}
