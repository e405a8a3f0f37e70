namespace Aspose.OMR.Generation
{
    /// <summary>
    /// Named colour of the markup; the name is looked up as a known System.Drawing colour, None (zero) means not set.
    /// </summary>
    public enum Color
    {
        None,
        Black,
        White,
        LightGray
    }
}
