/// <summary>
/// Pairs an unsigned index with a signed adjustment. Both are read from a DataReader and written to
/// a StringRecord in index-then-adjustment order.
/// </summary>
internal struct IndexedOffset {
    internal ushort Index;
    internal short Adjust;
    internal IndexedOffset(ushort d, short v) {
        Index = d;
        this.Adjust = v;
    }

    internal IndexedOffset(DataReader d) {
        Index = d.iac();
        this.Adjust = d.iab();
    }

    internal void WriteTo(StringRecord d) {
        d.v(Index);
        d.v(this.Adjust);
    }
}
