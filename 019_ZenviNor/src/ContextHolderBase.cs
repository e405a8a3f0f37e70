/// <summary>
/// Abstract Canvas3 base that keeps the DocumentFile given at construction for subclasses.
/// </summary>
internal abstract class ContextHolderBase : Canvas3
{
    protected DocumentFile document;

    protected ContextHolderBase(DocumentFile cacheImg)
    {
        document = cacheImg;
    }
}
