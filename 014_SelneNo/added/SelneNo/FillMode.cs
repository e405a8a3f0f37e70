namespace SelneNo
{
    /// <summary>
    /// How the inside of a closed path is filled; the numbers are those the serializers write and read back.
    /// </summary>
    public enum FillMode
    {
        Alternate = 0,
        Winding = 1
    }
}
