/// <internal/>
internal sealed class DescribedItem : ElementBase3
{
    /// <internal/>
    public DescribedItem(ResourceContext context, string filePath) : base(context, filePath)
    {
        // After base construction, passes one fixed resource string to bgka.
        bgka(ResourceStrings2.GetString(-923359019));
    }
}
