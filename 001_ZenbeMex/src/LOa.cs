/// <summary>
/// Holds a fixed target and content beside the base's text source and kind. Both rNa1RIl and
/// rNa1RIm report gJa.bry whatever kind was passed in.
/// </summary>
internal sealed class LOa : rNa
{
    private readonly sNa target;
    private readonly EOa content;

    internal LOa(yOa textSource, gJa kind, sNa target, EOa content)
        : base(textSource, kind)
    {
        this.target = target;
        this.content = content;
    }

    internal override gJa rNa1RIl()
    {
        return gJa.bry;
    }

    internal override gJa rNa1RIm()
    {
        return gJa.bry;
    }

    internal override sNa rNa1RIn()
    {
        return this.target;
    }

    internal override EOa rNa1RIo()
    {
        return this.content;
    }
}
