/// <summary>
/// Reads four values b, c, l, s in order and pushes s when c &lt;= b, otherwise l.
/// </summary>
internal sealed class ConditionalChooser : ObjectFactory {
    public override void Apply(StreamInflater a) {
        int b = a.ReadBufferedBits();
        int c = a.ReadBufferedBits();
        int l = a.ReadBufferedBits();
        int s = a.ReadBufferedBits();
        a.PushBits(c <= b ? s : l);
    }
}
