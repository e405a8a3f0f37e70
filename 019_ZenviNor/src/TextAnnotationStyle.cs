/// <summary>
/// Writes multileader text settings taken from brll(). Unset values are replaced with defaults, and
/// extended data is always reported as absent.
/// </summary>
internal class TextAnnotationStyle : MLeaderStyleEntity
{
    protected override void OnBeforeProperties()
    {
        short? attachmentPoint = brll().TextAttachmentPoint;
        // An unset attachment point is written as 2.
        ccum(attachmentPoint ?? (short)2);
    }

    protected override bool HasNoXdata()
    {
        return true;
    }

    protected override void OnLeaderWritten()
    {
        // The three directions are written in this fixed order. Each unset value becomes its
        // type's default.
        ccum(brll().TextAttachmentDirection.GetValueOrDefault());
        ccum(brll().TopTextAttachmentDirection.GetValueOrDefault());
        ccum(brll().BottomTextAttachmentDirection.GetValueOrDefault());
    }
}
