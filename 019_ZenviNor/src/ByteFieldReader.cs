internal class ByteFieldReader : OwnedObjectBase
{
    public override byte __ndf7dfee0a16bf78f051d7372(bool a)
    {
        // The bool argument is ignored; this reads the same value as ReadFlag.
        return this.GetOwner().fflh();
    }
    public override byte ReadFlag()
    {
        return this.GetOwner().fflh();
    }
    public override byte __ncab76b08bb45d9df79792f9a()
    {
        return this.GetOwner().fflu();
    }
}
