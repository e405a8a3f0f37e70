namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Grid header drawn as a box or as an underline.
    /// </summary>
    public enum GridHeaderTypeEnum
    {
        Square,
        Underline
    }
}
