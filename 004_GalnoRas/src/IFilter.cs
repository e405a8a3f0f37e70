/// <summary>
/// Accepts tells whether a given StyleNode passes.
/// </summary>
internal interface IFilter
{
    bool Accepts(StyleNode p0);
}
