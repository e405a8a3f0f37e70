/// <summary>Composite node that keeps its owner container and context.</summary>
internal sealed class ElementNode2 : CompositeNode5
{
    private readonly ContainerNode4 owner;
    private readonly Context3 context;

    public ElementNode2(ContainerNode4 d, Context3 e, string x)
    {
        this.owner = d;
        this.context = e;
        // Runs only after owner and context are stored.
        dghw(x);
    }

    /// <summary>
    /// The visitor gets ahpv before the base visit and ahpw after it, so the two calls bracket
    /// whatever base.Accept does.
    /// </summary>
    public override void Accept(NodeVisitor2 d)
    {
        d.ahpv(this);
        base.Accept(d);
        d.ahpw(this);
    }

    public ContainerNode4 GetOwnerCollection()
    {
        return owner;
    }

    public Context3 GetOwnerStyle()
    {
        return context;
    }
}
