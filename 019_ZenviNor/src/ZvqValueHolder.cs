/// <summary>
/// Element holding a single ZvqItem reference, set and returned unchanged without checks.
/// </summary>
internal sealed class ZvqValueHolder:Element5 {
    private ReaderHolder.ZvqItem zvqItem;
    public ReaderHolder.ZvqItem GetZvq() {
        return zvqItem;
    }
    public void SetZvq(ReaderHolder.ZvqItem value) {
        zvqItem=value;
    }
}
