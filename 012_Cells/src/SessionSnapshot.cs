/// <summary>
/// Holds an immutable flag, six long values and a ConnectionSite. It can be built either from
/// numbers directly or from strings, where each value is resolved by ShapeGeometry.ParseReference
/// against a shared names dictionary and references list.
/// </summary>
internal sealed class SessionSnapshot {
    public readonly bool Flag;
    public readonly long First;
    public readonly long Second;
    public readonly long Third;
    public readonly long Fourth;
    public readonly long Fifth;
    public readonly long Sixth;
    public readonly ConnectionSite Site;
    /// <summary>
    /// siteX and siteY are not kept as fields of their own; they only build Site.
    /// </summary>
    public SessionSnapshot(bool flag, long first, long second, long third, long fourth, long fifth, long sixth, long siteX, long siteY) {
        Flag = flag;
        First = first;
        Second = second;
        Third = third;
        Fourth = fourth;
        Fifth = fifth;
        Sixth = sixth;
        Site = new ConnectionSite(siteX, siteY);
    }
    /// <summary>
    /// Resolves First through Sixth in field order and then the site, all against the same names
    /// and references collections.
    /// </summary>
    public SessionSnapshot(bool flag, string first, string second, string third, string fourth, string fifth, string sixth, string siteX, string siteY, System.Collections.IDictionary names, System.Collections.ArrayList references) {
        Flag = flag;
        First = ShapeGeometry.ParseReference(first, names, references);
        Second = ShapeGeometry.ParseReference(second, names, references);
        Third = ShapeGeometry.ParseReference(third, names, references);
        Fourth = ShapeGeometry.ParseReference(fourth, names, references);
        Fifth = ShapeGeometry.ParseReference(fifth, names, references);
        Sixth = ShapeGeometry.ParseReference(sixth, names, references);
        Site = new ConnectionSite(siteX, siteY, names, references);
    }
}
