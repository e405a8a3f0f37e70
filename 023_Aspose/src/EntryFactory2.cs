internal sealed class EntryFactory2 : IEntryDecoder {
    public EntryFactory2() {
    }

    public IfdEntry Decode(ushort tag) {
        // Tag 37500 gets its own entry type; every other tag is read as raw bytes.
        if (tag == 37500) {
            return new SpecialEntry();
        }
        return new ByteEntry2(tag);
    }
}
