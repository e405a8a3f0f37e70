/*
 * Reads a page header and then the child records that are read with it. ReadFrom returns this same
 * instance after filling both.
 */
using System.IO;

internal sealed class ModelRecord : RecordBase6 {
    private FlaggedRecord page;
    public ColorTable2[] Children;

    public FlaggedRecord GetPage() {
        return page;
    }

    private void SetPage(FlaggedRecord value) {
        page = value;
    }

    public ModelRecord ReadFrom(BinaryReader reader) {
        FlaggedRecord record = default(FlaggedRecord);
        SetPage(record.ReadFrom(reader));
        Children = RecordReader7.ReadRecords(reader, GetPage(), false);
        return this;
    }
};
