namespace SelneNo
{
    /// <summary>
    /// How two line segments are joined; the numbers are those of the EMF+ line join type it is read from.
    /// </summary>
    public enum LineJoin
    {
        Miter = 0,
        Bevel = 1,
        Round = 2,
        MiterClipped = 3
    }
}
