/// <summary>
/// Visitor that also decides whether it accepts a given IStreamWriter2.
/// </summary>
internal interface IFilterable : IVisitor2
{
    bool Accepts(IStreamWriter2 p0);
}
