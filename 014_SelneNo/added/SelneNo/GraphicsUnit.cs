namespace SelneNo
{
    /// <summary>
    /// The unit a length or font size is given in; the numbers are those of the EMF+ unit type it is read from.
    /// </summary>
    public enum GraphicsUnit
    {
        World = 0,
        Display = 1,
        Pixel = 2,
        Point = 3,
        Inch = 4,
        Document = 5,
        Millimeter = 6
    }
}
