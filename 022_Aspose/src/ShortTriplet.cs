/// <summary>
/// Holds one red, green and blue triple of shorts. FromArray counts offset in triples, so offset 2
/// reads elements 6, 7 and 8 as red, green and blue.
/// </summary>
internal struct ShortTriplet
{
    public readonly short Green;
    public readonly short Red;
    public readonly short Blue;

    public ShortTriplet(short red, short green, short blue)
    {
        Red = red;
        Green = green;
        Blue = blue;
    }

    public ShortTriplet(int red, int green, int blue) : this((short)red, (short)green, (short)blue)
    {
    }

    public static ShortTriplet FromArray(short[] array, int offset)
    {
        int stride = offset * 3;
        return new ShortTriplet(array[stride], array[stride + 1], array[stride + 2]);
    }
}
