/// <summary>
/// Hands the item to base.eydn, then sizes eydn() from one of four eydo() targets chosen by eydr()
/// and eyds(), where only eqbc comes with a second argument, eqay. SetBox receives the item last.
/// </summary>
internal sealed class DualWriter : WriterBase2
{
    internal DualWriter(IBoundsProvider d, IWriterOptions e) : base(d, e)
    {
    }
    public override void WriteTo(IWriteItem d)
    {
        base.eydn(d);
        if (this.eydr())
        {
            if (this.eyds())
            {
                this.eydn().SetSize(this.eydo().eqbc(), this.eydo().eqay());
            }
            else
            {
                this.eydn().SetSize(this.eydo().eqba(), null);
            }
        }
        else
        {
            IWriteTarget target = this.eyds() ? this.eydo().eqbb() : this.eydo().eqbd();
            this.eydn().SetSize(target, null);
        }
        this.eydn().SetBox(d);
    }
}
