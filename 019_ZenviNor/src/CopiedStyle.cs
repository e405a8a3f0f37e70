/// <summary>
/// An IndexTriple2 built by copying another's first, second and third values; IsValid always
/// returns false.
/// </summary>
internal sealed class CopiedStyle : IndexTriple2
{
    public CopiedStyle(IndexTriple2 source)
    {
        SetFirst(source.GetFirst());
        SetSecond(source.GetSecond());
        SetThird(source.GetThird());
    }

    public override bool IsValid()
    {
        return false;
    }
}
