namespace Aspose.OMR.Generation.Config.Enums
{
    /// <summary>
    /// Horizontal alignment of an element; undefined (zero) means unset (DefaultSetter.AlignmentOrDefault).
    /// </summary>
    public enum AlignmentEnum
    {
        undefined,
        Left,
        Center,
        Right
    }
}
