namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Units in which a signature's position and size are given.
    /// </summary>
    public enum MeasureType
    {
        Pixels,
        Percents,
        Millimeters
    }
}
