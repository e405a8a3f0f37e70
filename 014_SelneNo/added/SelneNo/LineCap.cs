namespace SelneNo
{
    /// <summary>
    /// The shape at the end of a line; the numbers are those of the EMF+ line cap type it is read from.
    /// </summary>
    public enum LineCap
    {
        Flat = 0,
        Square = 1,
        Round = 2,
        Triangle = 3
    }
}
