/// <summary>
/// Reads multileader style text-attachment fields as shorts. Three directions (general, top,
/// bottom) are read in the text-attachment step. The attachment point is read in the
/// version-specific step. It also reports that extended data is present.
/// </summary>
internal class MLeaderStyleHandler2 : DimensionTextStyle
{
    // Virtual methods
    protected override void ReadTextAttachment()
    {
        ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderStyleObject styleObject = this.GetStyleObject();
        // The three reads are sequential, so their order must match the stored order: general,
        // then top, then bottom.
        styleObject.TextAttachmentDirection = this.ReadShort();
        this.GetStyleObject().TopTextAttachmentDirection = this.ReadShort();
        this.GetStyleObject().BottomTextAttachmentDirection = this.ReadShort();
    }

    protected override bool HasExtendedData() => true;

    protected override void ReadVersionSpecific()
    {
        ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderStyleObject styleObject = this.GetStyleObject();
        styleObject.TextAttachmentPoint = this.ReadShort();
    }
}
