namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Vertical alignment of content inside its area.
    /// </summary>
    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }
}
