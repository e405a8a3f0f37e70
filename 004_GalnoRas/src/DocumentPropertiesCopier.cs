/*
 * Copies fourteen document properties, Author through Version, from one Aspose.Slides property set
 * onto another, one assignment at a time.
 */
using Aspose.Slides;

internal static class DocumentPropertiesCopier
{
    /// <summary>
    /// Each property is copied in its own lambda handed to BoolArrays.RunSafely, so whatever that
    /// call does with one assignment applies to it alone and not to the rest of the block. The
    /// copies run top to bottom, reading only from source and writing only to target.
    /// </summary>
    internal static void CopyProperties(IDocumentProperties target, IDocumentProperties source)
    {
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.Author = source.Author));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.Category = source.Category));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.Comments = source.Comments));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.ContentStatus = source.ContentStatus));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.CreatedTime = source.CreatedTime));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.Keywords = source.Keywords));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.LastModifiedBy = source.LastModifiedBy));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.LastPrinted = source.LastPrinted));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.Manager = source.Manager));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.SharedDoc = source.SharedDoc));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.Subject = source.Subject));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.Title = source.Title));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.ToBeSaved = source.ToBeSaved));
        BoolArrays.RunSafely(new BoolArrays.SafeAction(() => target.Version = source.Version));
    }
}
