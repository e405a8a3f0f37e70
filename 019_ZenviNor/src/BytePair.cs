/// <summary>
/// Reads two consecutive bytes into First and Second and returns the filled copy.
/// </summary>
internal struct BytePair
{
    public byte First;
    public byte Second;
    public BytePair Read(System.IO.BinaryReader a)
    {
        First = a.ReadByte();
        Second = a.ReadByte();
        return this;
    }
}
