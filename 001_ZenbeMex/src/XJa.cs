/// <summary>
/// Abstract base that stores the xLa given at construction and returns it from b().
/// </summary>
internal abstract class XJa
{
    internal abstract string XJa1RIc();
    protected XJa(xLa context)
    {
        this.context = context;
    }

    internal xLa b()
    {
        return this.context;
    }

    private readonly xLa context;
}
