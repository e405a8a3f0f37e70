namespace Aspose.OMR.Generation
{
    /// <summary>
    /// Page or element orientation; NotSet inherits the page-wide setting.
    /// </summary>
    public enum Orientation
    {
        NotSet,
        Horizontal,
        Vertical
    }
}
