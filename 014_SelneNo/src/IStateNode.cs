/// <summary>
/// Node state contract with active and ready flags, which Configure sets together with a name, and
/// Open and Close transitions. It also exposes parent, child, kind, a 64-bit flags value and a
/// title.
/// </summary>
internal interface IStateNode
{
    bool IsActive();
    bool IsReady();
    IFontSource GetParent();
    NodeCategory GetKind();
    IFontSource GetChild();
    ulong GetFlags();
    string GetTitle();
    bool IsClosed();
    void Configure(string name, bool active, bool ready);
    void Open();
    void Close();
}
