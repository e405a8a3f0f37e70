/*
 * XWa specialization whose factory override builds each tXa from its index.
 */
using ZenbeMex.Saving;

internal sealed class uXa : XWa<tXa>
{
    internal uXa(HtmlSaveOptions saveOptions) : base(saveOptions)
    {
    }

    protected override tXa XWa1RIg(int index)
    {
        return new tXa(index);
    }
}
