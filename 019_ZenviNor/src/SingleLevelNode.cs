internal sealed partial class SingleLevelNode : TypeDescriptor3
{
    internal SingleLevelNode(int count) : base(count)
    {
        this.SetComponents(0, 0, 0);
    }

    internal override int GetKind() { return 1; }

    protected override bool __n205d0db3cee535119fecb853(int count, int offset, out TypeDescriptor3 value)
    {
        value = null;
        if (count != this.GetKind())
        {
            return false;
        }

        value = new SingleLevelNode(offset);
        return true;
    }

    internal override TypeDescriptor3 Clone()
    {
        return new SingleLevelNode(this.componentOne, this.componentTwo, this.componentThree, this.weight);
    }
}
