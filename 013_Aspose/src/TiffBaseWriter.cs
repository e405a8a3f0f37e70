/// <summary>
/// Adds no behavior and passes context, rule and sources straight to jt.
/// </summary>
internal sealed class TiffBaseWriter : jt {
    public TiffBaseWriter(TiffReadContext context, TiffDirectory rule, TiffFieldSet sources) : base(context, rule, sources) { }
}
