/// <summary>
/// Subclass of yna that supplies fixed values for a, b, g and d, clones itself through yna4TH7yb,
/// and derives two flags from the Eja returned by Pja4TH7k.
/// </summary>
internal sealed class Rna : yna
{
    public Rna()
    {
    }

    internal override int a => 9217;

    internal override int b => 1;

    internal override int g => 1;

    internal override string d => oBb.i(-26902757);

    protected override void yna4TH7j()
    {
    }

    internal override yna yna4TH7Aa()
    {
        Rna clone = new Rna();
        yna4TH7yb(clone);
        return clone;
    }

    internal override bool n
    {
        get
        {
            // For a non-null Pja4TH7k(), n requires both Da() and R(); o is true whenever n is,
            // and also when Da() is false.
            return Pja4TH7k() != null && ((Eja)Pja4TH7k()).m().Da() && R();
        }
    }

    internal override bool o
    {
        get
        {
            return Pja4TH7k() != null && (!((Eja)Pja4TH7k()).m().Da() || R());
        }
    }

    internal static int a(Sla node, qma context)
    {
        // Uses a temporary instance, setting the node and then the context, to compute a result
        // without keeping the instance.
        Rna field = new Rna();
        field.Pja4TH7m(node);
        field.bc(context);
        return field.Pja4TH7J();
    }
}
