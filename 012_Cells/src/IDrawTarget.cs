/// <summary>
/// Contract with two Draw overloads, one taking a bzw and one an fgd.
/// </summary>
internal interface IDrawTarget
{
    void Draw(bzw ie);

    void Draw(fgd df);
}
