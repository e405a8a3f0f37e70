/// <summary>
/// An abstract Record2 base that adds nothing; its only constructor hands the inner Record2 to the
/// base constructor.
/// </summary>
internal abstract class WrapperBase2 : Record2
{
    protected WrapperBase2(Record2 inner)
        : base(inner)
    {
    }
}
