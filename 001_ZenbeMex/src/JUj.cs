/// <summary>
/// Copies source.n() into a new array; visitors get hUbiFm, then hUbiFO.
/// </summary>
internal sealed class JUj : oUj
{
    public JUj(oUj source)
        : base(source.n().ToArray())
    {
    }

    public override void aUjiFF(hUb visitor)
    {
        visitor.hUbiFm(this);
        visitor.hUbiFO(this);
    }
}
