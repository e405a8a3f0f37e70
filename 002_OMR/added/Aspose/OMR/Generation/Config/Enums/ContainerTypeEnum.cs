namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Container placed in the page flow or as the footer.
    /// </summary>
    public enum ContainerTypeEnum
    {
        Normal,
        Footer
    }
}
