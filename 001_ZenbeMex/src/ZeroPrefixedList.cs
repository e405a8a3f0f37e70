/// <summary>
/// Passes 0 to the ElementList&lt;ipy&gt; base constructor and adds nothing else.
/// </summary>
internal sealed class ZeroPrefixedList : ElementList<ipy> {
    internal ZeroPrefixedList() : base(0) {}
}
