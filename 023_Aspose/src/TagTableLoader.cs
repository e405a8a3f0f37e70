/// <summary>
/// For each offset, seeks to offset plus that value and reads a type, then picks a record class
/// from kind and type. Kind 1 with type 1 gives DirectoryEntry, and kind 2 with type 2 gives
/// ShortFieldEntry. Kind 4 or 6 gives ChannelHandle for any type, and kind 8 with type 2 gives
/// KeyBase. Every other combination gives GenericCommand. Records are appended to items in offset
/// order.
/// </summary>
internal sealed class TagTableLoader : RecordBase {
    public TagTableLoader() {
    }
    internal override void ReadBody(System.Collections.Generic.List<ushort> offsets, DataReader reader) {
        for (int i = 0; i < offsets.Count; i++) {
            long position = offset + offsets[i];
            reader.d(position);
            int type = reader.ihl();
            switch (kind) {
            case 1:
                if (type == 1) {
                    items.Add((Command)RecordBase.ReadRecord(new DirectoryEntry(position, type), reader));
                    continue;
                }
                break;
            case 2:
                if (type == 2) {
                    items.Add((Command)RecordBase.ReadRecord(new ShortFieldEntry(position, type), reader));
                    continue;
                }
                break;
            case 4:
            case 6:
                items.Add((Command)RecordBase.ReadRecord(new ChannelHandle(position, type), reader));
                continue;
            case 8:
                if (type == 2) {
                    items.Add((Command)RecordBase.ReadRecord(new KeyBase(position, type), reader));
                    continue;
                }
                break;
            }
            items.Add((Command)RecordBase.ReadRecord(new GenericCommand(position, type), reader));
        }
    }
}
