/*
 * Abstract base for handlers whose subclasses process one LayoutEntity2 per HandleToken call; the
 * BlockParent given to the constructor is kept for the object's life and returned by GetContext.
 */
using ZenbeMex;
using Document = ZenbeMex.Document;

internal abstract class TokenHandlerBase
{
    private readonly BlockParent context;

    internal abstract void HandleToken(LayoutEntity2 entity);

    internal TokenHandlerBase(BlockParent context)
    {
        this.context = context;
    }

    internal BlockParent GetContext()
    {
        return context;
    }
}
