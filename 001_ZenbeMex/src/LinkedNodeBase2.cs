/// <summary>
/// An abstract writer base that keeps the ElementOptions given at construction and returns them
/// from GetContext; subclasses supply GetDisplayName.
/// </summary>
internal abstract class LinkedNodeBase2 : BinaryBlockWriter
{
    private readonly ElementOptions options;

    internal abstract string GetDisplayName();

    protected LinkedNodeBase2(ElementContext context, ElementOptions options) : base(context)
    {
        this.options = options;
    }

    internal ElementOptions GetContext()
    {
        return options;
    }
}
