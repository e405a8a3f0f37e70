/*
 * Turns an attachment into FocusSettings by returning whatever its EnsureContent call yields.
 */
using GalnoRas.Watermark.Common;

internal static class AttachmentMapper
{
    public static FocusSettings ToInternal(Attachment attachment)
    {
        return attachment.EnsureContent();
    }
}
