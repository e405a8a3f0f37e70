namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// How a paragraph lays out its children.
    /// </summary>
    public enum ParagraphTypeEnum
    {
        Normal,
        Single,
        Multiple,
        Inline,
        ImageWrap
    }
}
