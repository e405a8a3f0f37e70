namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Content drawn as plain text or in cells.
    /// </summary>
    public enum ContentType
    {
        Normal,
        Cells
    }
}
