namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Border drawn around a block.
    /// </summary>
    public enum BorderType
    {
        None,
        Square
    }
}
